/*
 * Subclasses the decal system's mesh renderer without adding any members.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_DecalsMeshRenderer : DecalsMeshRenderer 
{
}
