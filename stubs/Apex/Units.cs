// Stand-in for Apex Path (Apex.Units.UnitComponent): a unit's radius and attribute mask.
using Apex.Common;
using UnityEngine;

namespace Apex.Units
{
	public class UnitComponent : MonoBehaviour
	{
		public float radius = 0.5f;

		public AttributeMask attributes = AttributeMask.All;
	}
}
