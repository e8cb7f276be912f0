/*
 * RetractObstacle with no changes; it uses the inherited appear and disappear loop.
 */
using UnityEngine;

public class Spikes : RetractObstacle
{
}
