// Stand-in for the tower-defence kit's GameControl: the game state, the resource events (onResourceE when a
// resource is gained or a tower built, onGameOverE when the game ends), and building a tower: a tap on the
// map while the in-game UI has a tower with stock chosen spends one of that tower's resource. There are no
// creeps here, so the host ends the game through GameOver.
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static event Callback<bool> onGameOverE;
    public static event Callback onResourceE;

    public static _GameState gameState = _GameState.Idle;

    // Each game scene starts idle; UInGUI.GameStart starts it.
    void Awake()
    {
        gameState = _GameState.Idle;
    }

    public static void GainResource(int index, int value)
    {
        ResourceManager.resourceManager.resources[index] += value;
        if (onResourceE != null)
            onResourceE();
    }

    public static int[] GetAllResourceVal()
    {
        return (int[])ResourceManager.resourceManager.resources.Clone();
    }

    // A tap on the map (the host's part): builds the tower chosen in the in-game UI when its resource has
    // stock and the game is not over. Returns whether a tower was built.
    public static bool TapMap()
    {
        if (gameState == _GameState.Ended || UInGUI.instance == null || UInGUI.instance.currentTower == null)
            return false;
        int index = GameTowerIcon.GetResourceIndexByTowerName(UInGUI.instance.currentTower.towerName);
        if (index == -1 || ResourceManager.resourceManager.resources[index] <= 0)
            return false;
        ResourceManager.resourceManager.resources[index]--;
        Debug.Log("GameControl: built a " + UInGUI.instance.currentTower.towerName + " tower");
        if (onResourceE != null)
            onResourceE();
        return true;
    }

    // The end of the game, won or lost (the host's part, as no creeps run here); only the first call counts.
    public static void GameOver(bool isWin)
    {
        if (gameState == _GameState.Ended)
            return;
        gameState = _GameState.Ended;
        Debug.Log("GameControl: game over, " + (isWin ? "won" : "lost"));
        if (onGameOverE != null)
            onGameOverE(isWin);
    }
}
