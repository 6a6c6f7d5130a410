using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Same follow logic as MainMenuCarCamera, with the target picked from SelectedCar.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField] private float distance = 10.0f;                                    
        [SerializeField] private float height = 5.0f;                                       
        [SerializeField] private float rotationDamping;                                  
        [SerializeField] private float heightDamping;                                    
        [SerializeField] private Transform target;                                       
		[SerializeField] private Transform carWhite;                                       
		[SerializeField] private Transform carHummer;                                       
		[SerializeField] private Transform carBlack;                                       
		public int car;                                       


		void Start()
		{
			// Values outside 1–3 keep the Inspector target. If that target is empty, LateUpdate
			// does nothing.
			car = PlayerPrefs.GetInt("SelectedCar");
			if(car == 1)
			{
				target = carWhite.transform;
			}
			else if(car == 2)
			{
				target = carHummer.transform;
			}
			else if(car == 3)
			{
				target = carBlack.transform;
			}
		}
        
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
            // Example: at distance 10 and yaw 90, the camera sits 10 units along -x from the
            // target.
            transform.position -= currentRotation*Vector3.forward*distance;


            // Set the height of the camera
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
            // Always look at the target
            transform.LookAt(target);
        }
    }
}
