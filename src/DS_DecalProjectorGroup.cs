/*
 * Subclasses the decal system's projector group without adding any members.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_DecalProjectorGroup : DecalProjectorGroup 
{
}
