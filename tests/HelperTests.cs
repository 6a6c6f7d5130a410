/*
 * Tests small helpers: the muzzle flash lifetime, ScaleStop, the Utils scaling and back key,
 * Multires, and the Buffer camera clear.
 */
using UnityEngine;
using Xunit;

public class HelperTests : Host
{
	[Fact]
	public void J28_A_muzzle_flash_goes_after_three_tenths_of_a_second()
	{
		var flash = Make("Rifle(Clone)");
		flash.AddComponent<MuzzleDestroy>();
		Seconds(0.25f);
		Assert.True(flash);
		Seconds(0.1f);
		Assert.False(flash);
	}

	[Fact]
	public void J29_ScaleStop_freezes_time()
	{
		Make("Cutscene").AddComponent<Trigger>().gameObject.SendMessage("ScaleStop");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void J30_Utils_scale_from_the_800_by_480_reference_and_tell_the_back_key()
	{
		// Against 800 by 480, getX(400) is 400 × 1600 / 800 = 800 and getY(240) is 240 × 1080 /
		// 480 = 540.
		Screen.SetResolution(1600, 1080, true);
		Assert.Equal(800, Utils.getX(400), 3);
		Assert.Equal(540, Utils.getY(240), 3);
		Assert.False(new Utils().isBackKeyPressed());
		EngineHost.KeyDown(KeyCode.Escape);
		Assert.True(new Utils().isBackKeyPressed());
	}

	[Fact]
	public void J31_Multires_scales_the_x_size_and_position_by_the_screen_aspect()
	{
		Screen.SetResolution(1280, 720, true);
		var sprite = Make("Sprite");
		sprite.AddComponent<SpriteRenderer>();
		sprite.transform.localScale = new Vector3(2, 3, 1);
		sprite.transform.localPosition = new Vector3(3, 4, 0);
		sprite.AddComponent<Multires>();
		Frame();
		// Only x is scaled, by 0.6 times the aspect: 2 × 0.6 × 1280 / 720 ≈ 2.13.
		Near(new Vector3(2 * 0.6f * 1280 / 720, 3, 1), sprite.transform.localScale);
		Near(new Vector3(3 * 0.6f * 1280 / 720, 4, 0), sprite.transform.localPosition);
		Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
	}

	[Fact]
	public void J32_Buffer_clears_colour_and_depth_to_black_each_frame()
	{
		Make("Camera").AddComponent<Buffer>();
		// Resetting first means the assert sees the clear made during this frame.
		GL.LastClear = null;
		Frame();
		Assert.Equal((true, true, Color.black), GL.LastClear);
	}
}
