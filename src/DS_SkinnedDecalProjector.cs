/*
 * Subclasses the decal system's skinned projector component without adding any members.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_SkinnedDecalProjector : SkinnedDecalProjectorComponent 
{
}
