/*
 * Subclasses the decal system's projector component without adding any members.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_DecalProjector : DecalProjectorComponent 
{
}
