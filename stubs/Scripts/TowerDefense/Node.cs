// Stand-in for the tower-defence kit's Node (a path-finding node on a platform); the game only holds one
// (OccupiedPlatform), so it carries nothing.
public class Node
{
}
