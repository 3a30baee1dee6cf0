/*
 * Back-wall kind that adds no members to WallBase.
 */
using UnityEngine;

public class WallBack : WallBase
{

}
