// The parents' profile file (UserFile/ParentConfig.xml under the data folder).
using System;
using System.IO;
using Xunit;

public class ParentConfigTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder name, and xUnit builds a new instance for every test,
    /// so the two tests never share a profile file.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "braingame-parentconfig-" + Guid.NewGuid().ToString("N"));
    readonly ParentConfig config = new ParentConfig();

    public ParentConfigTests()
    {
        Directory.CreateDirectory(folder);
        // The second test checks for UserFile under this folder, so ParentConfig is expected to
        // find its file through this variable.
        Environment.SetEnvironmentVariable("BRAINGAME_DATA", folder);
    }

    public void Dispose()
    {
        // The variable is cleared before the folder is deleted, so nothing that runs later
        // resolves to the removed folder.
        Environment.SetEnvironmentVariable("BRAINGAME_DATA", null);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void ProfilesAreAddedAgedAndDeletedById()
    {
        config.CreateXML();
        config.AddNode("User2", "7");
        config.UpdateXML("User", "5", "User1");
        // Profiles come back as flat id/age pairs in file order: UpdateXML set User1's age to 5,
        // and AddNode appended User2 after it.
        Assert.Equal(new[] { "User1", "5", "User2", "7" }, config.GetNodeId());
        Assert.Equal("7", config.GetXMLTxt("User", "User2"));
        config.DeleteNode("User1");
        Assert.Equal(new[] { "User2", "7" }, config.GetNodeId());
        Assert.Equal("", config.GetXMLTxt("User", "User1"));
        // Deleting a profile leaves currentUser untouched.
        Assert.Equal("User1", config.GetXMLTxt("currentUser", null));
    }

    [Fact]
    public void WithoutTheFileReadsAreEmptyAndWritesDoNothing()
    {
        config.AddNode("User2", "7");
        config.UpdateXML("currentUser", "User2", null);
        config.DeleteNode("User1");
        Assert.False(Directory.Exists(Path.Combine(folder, "UserFile")));
        Assert.Equal("", config.GetXMLTxt("currentUser", null));
        Assert.Null(config.GetNodeId());
    }
}
