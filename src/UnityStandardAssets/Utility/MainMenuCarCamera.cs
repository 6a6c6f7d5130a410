using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Keeps the camera distance behind the target and height above it. It eases yaw and height
    /// toward the target each frame.
    /// </summary>
    public class MainMenuCarCamera : MonoBehaviour
    {
		[SerializeField] private Transform target;             
        [SerializeField] private float distance = 10.0f;       
        [SerializeField] private float height = 5.0f;           
        [SerializeField] private float rotationDamping;        
        /// <summary>
        /// The fraction eased per frame is damping times deltaTime. Example: 2 at 60 fps closes
        /// about 3% of the gap. Leaving it at 0 freezes that axis.
        /// </summary>
        [SerializeField] private float heightDamping;          
        
        
        /// <summary>
        /// LateUpdate runs after Update, so the camera follows the target's pose from this frame.
        /// </summary>
        private void LateUpdate()
        {
            
            if (!target)
                return;

            // Calculate the current rotation angles
            var wantedRotationAngle = target.eulerAngles.y;
            var wantedHeight = target.position.y + height;

            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
			

            // Damp the height
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // The offset uses the damped yaw, so the camera swings round behind the target with a
            // lag.
            transform.position -= currentRotation*Vector3.forward*distance;


            // Set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
            // Always look at the target
            transform.LookAt(target);
        }
    }
}
