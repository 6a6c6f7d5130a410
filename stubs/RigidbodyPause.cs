// Stand-in for the vehicle-physics asset's RigidbodyPause: pausing makes the object's Rigidbody
// kinematic (frozen), unpausing frees it again.
using UnityEngine;

namespace EVP
{
	public class RigidbodyPause : MonoBehaviour
	{
		public bool pause
		{
			get => GetComponent<Rigidbody>()?.isKinematic ?? false;
			set
			{
				var body = GetComponent<Rigidbody>();
				if (body != null)
					body.isKinematic = value;
			}
		}
	}
}
