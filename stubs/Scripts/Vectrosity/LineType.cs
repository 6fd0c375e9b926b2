// Stand-in for Vectrosity's LineType: how a line's points are joined (one strip or dots).
// The game's curve file says `using Vectrosity;` while the others use the names bare, so the types sit
// in the global namespace and the namespace below only has to exist.
namespace Vectrosity { }

public enum LineType
{
    Continuous,
    Points
}
