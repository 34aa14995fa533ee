/*
 * Grants a status to each tracked player once they have moved a set straight-line distance from
 * where they last stood still or last received it. Begin records a starting position per player,
 * keyed by instance id. Each Run compares the current position against that origin. A player who
 * stops, or who earns the status, has the origin reset to where they are.
 */
using UnityEngine;
using TelraNor.Util;
using System.Collections.Generic;
using Framework.Character;

namespace Framework.Talent
{
	public class StatusOnTravelDistanceTalent : BaseTalent
	{
		/// <summary>
		/// Trigger distance in world units; it is compared in squared form, so 3 becomes 9.
		/// </summary>
		[SerializeField]
		private float _distance;
		[SerializeField]
		private GameObject _status;

		/// <summary>
		/// Per-player state: the squared distance from the origin, not a summed path length.
		/// </summary>
		private struct TravelDistanceData
		{
			public float SqrDistance;
			public Vector3 OriginPosition;
		}

		/// <summary>
		/// Keyed by Actor instance id; a player first seen after Begin has no entry, so Run skips
		/// them.
		/// </summary>
		private Dictionary<int, TravelDistanceData> _travelDataDict;

		public override void Begin()
		{
			base.Begin();

			_travelDataDict = new Dictionary<int, TravelDistanceData>(3);

			for (int i = 0; i < Players.Count; i++)
			{
				Actor player = Players[i];

				if (player != null)
				{
					// Players must already be assigned before Begin is called, or nothing is
					// tracked.
					_travelDataDict.Add(player.GetInstanceID(), new TravelDistanceData { OriginPosition = player.CachedTransform.position });
				}
			}	
		}

		public override void Run()
		{
			base.Run();

			for (int i = 0; i < Players.Count; i++)
			{
				Actor player = Players[i];
				if (player != null && _travelDataDict.ContainsKey(player.GetInstanceID()))
				{
					TravelDistanceData data = _travelDataDict[player.GetInstanceID()];

					//  Accumulating when player is moving
					if (player.MovementEngine.IsMoving)
					{
						// Measures the straight line from the origin, so moving out and back
						// toward the origin lowers the value again.
						data.SqrDistance = Vector3.SqrMagnitude(player.CachedTransform.position - data.OriginPosition);
					}
					else
					{
						//  Resetting the travel-distance if player is standing
						data.SqrDistance = 0f;

						//  Updating the origin position
						data.OriginPosition = player.CachedTransform.position;
					}

					//  Adding Status when player travel 
					if (data.SqrDistance >= _distance * _distance)
					{
						//  Resetting the travel-distance && origin position
						data.SqrDistance = 0f;
						data.OriginPosition = player.CachedTransform.position;

						//  Adding the status
						player.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status, false);
					}

					// TravelDistanceData is a struct, so the edited copy has to be written back or
					// the changes are lost.
					_travelDataDict[player.GetInstanceID()] = data;
				}
			}
		}

	}
}
