/*
 * Keeps a Platform and a Node together, both set once by the constructor.
 */
using UnityEngine;

public class OccupiedPlatform{
	public Platform platform;
	public Node node;
	
	public OccupiedPlatform(Platform p, Node n){
		platform=p;
		node=n;
	}
	
}
