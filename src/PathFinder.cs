/*
 * Dijkstra's shortest path between two rooms over their outgoing connections, weighted by Cost.
 * Every room starts at int.MaxValue except from, which starts at 0. Each round settles the nearest
 * remaining room and relaxes its neighbours, recording predecessors. The result lists connections
 * in order from from to to, or is null when the rooms match, the target has no connections or no
 * path exists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PathFinder
{
	public static RoomConnection[] GetShortestPath(Room[] rooms, Room from, Room to) {
		if (from == to || to.connections.Count == 0) {
			Debug.Log("Cannot move to current room, abort pathfinding");
			return null;
		}

		Dictionary<Room, Room> previous = new Dictionary<Room, Room>();
		Dictionary<Room, int> distances = new Dictionary<Room, int>();
		List<Room> nodes = new List<Room>();
		List<RoomConnection> path = null;
		
		foreach (Room room in rooms) {
			if (room == from) {
				distances[room] = 0;
			}
			else {
				distances[room] = int.MaxValue;
			}
			
			nodes.Add(room);
		}
		
		while (nodes.Count != 0) {
			// Sorting by distance puts the nearest unsettled room first.
			nodes.Sort(
				delegate(Room x, Room y)               
				{
					return distances[x] - distances[y];
				}
			);
			
			Room smallest = nodes[0];
			nodes.Remove(smallest);
			
			if (smallest == to) {
				path = new List<RoomConnection>();
				// Walks predecessors back from the target. At each step it finds the connection in
				// the current room that leads to its predecessor and stores a reversed copy, so
				// this needs connections in both directions. For A to B to C it collects B to C,
				// then A to B.
				while (previous.ContainsKey(smallest)) {
					foreach (RoomConnection connection in smallest.connections) {
						if (connection.from == smallest && connection.to == previous[smallest]) {
							RoomConnection revConn = new RoomConnection(connection.to, connection.from, connection.Cost, connection.type);
							path.Add(revConn);
						}
					}
					
					smallest = previous[smallest];
				}
				
				break;
			}
			
			// Once the nearest remaining room is unreachable, the target is unreachable too.
			if (distances[smallest] == int.MaxValue) {
				break;
			}
			
			foreach (RoomConnection connection in smallest.connections) {
				int alt = distances[smallest] + connection.Cost;
				if (alt < distances[connection.to]) {
					distances[connection.to] = alt;
					previous[connection.to] = smallest;
				}
			}
		}
		if (path == null || path.Count == 0) {
			Debug.Log("Could not build a path =(");
			return null;
		}
		// Turns the target-first list into from-first order.
		path.Reverse();
		return path.ToArray();
	}
}
