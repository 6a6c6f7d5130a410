/*
 * Activates one of three car objects from "SelectedCar"; values other than 1, 2 or 3, including
 * the unset default 0, activate none.
 */
using UnityEngine;

public class SelectedCar : MonoBehaviour
{
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public int car;
	void Start () 
	{
		car = PlayerPrefs.GetInt("SelectedCar");
		if(car == 1)
		{
			car1.SetActive(true);
		}
		else if(car == 2)
		{
			car2.SetActive(true);
		}
		else if(car == 3)
		{
			car3.SetActive(true);
		}
	}
}
