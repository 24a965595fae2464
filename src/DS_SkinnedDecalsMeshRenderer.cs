/*
 * Subclasses the decal system's skinned mesh renderer without adding any members.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_SkinnedDecalsMeshRenderer : SkinnedDecalsMeshRenderer 
{
}
