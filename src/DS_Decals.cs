/*
 * Subclasses Decals, overriding the renderer hook so that it adds a DS_DecalsMeshRenderer
 * component to the given game object.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_Decals : Decals 
{
	protected override DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
	{
		return a_GameObject.AddComponent<DS_DecalsMeshRenderer>();
	}
}
