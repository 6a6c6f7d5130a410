using UnityEngine;
using UnityEngine.UI;

	public class Utils
	{
		//Gets the x value(width or horizontal) for device specific screen
		public  static float getX(float valX)
		{
			// Scales from an 800-wide reference screen, e.g. 400 on a 1600 px screen gives 800.
			// The *100 and /100 cancel out.
			float val =  valX * 100;
			val = val / 800;
			val = val * Screen.width;
			return val/100; 

		}

		//Gets the Y value(height or Vertical) for device specific screen
		public static  float getY(float valY)
		{
			// Same for a 480-high reference, e.g. 240 on a 1080 px screen gives 540.
			float val =  valY * 100;
			val = val / 480;
			val = val * Screen.height;
			return val/100; 
		}
	
		//Checks for Back key pressed Event
		public bool isBackKeyPressed (){
			return Input.GetKeyDown (KeyCode.Escape);
		}
	}
