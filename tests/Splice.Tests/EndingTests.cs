using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EndingTests {
	ITestOutputHelper o; public EndingTests(ITestOutputHelper o) { this.o = o; }

	void P(string tag) {
		var bgms = GameObject.Find("Managers").transform.Cast<Transform>().Select(t => t.name + (t.GetComponent<AudioSource>() ? ":" + t.GetComponent<AudioSource>().volume.ToString("0.00") + "/p" + t.GetComponent<AudioSource>().pitch.ToString("0.00") : ""));
		IOSNoise noise = Object.FindObjectOfType(typeof(IOSNoise)) as IOSNoise;
		o.WriteLine(tag + " f" + Time.frameCount + " slide " + Game.Current.name + " bgm " + (Splice.Music.GetBgm() == null ? "null" : Splice.Music.GetBgm().source.clip.name + " p" + Splice.Music.GetBgm().pitch)
			+ " pal " + Splice.Colors.GetPaletteId() + " noise " + noise.grainIntensityMin + "/" + noise.grainIntensityMax + " smooth " + Camera.main.GetComponent<DynamicCamera>().movementSmoothing
			+ " vol " + AudioListener.volume + " pause " + AudioListener.pause + " | " + string.Join(", ", bgms));
	}

	[Fact]
	public void Explore() {
		using (Game game = new Game().Progress("Sequence0001Available=1", "LastSequenceLoaded=1")) {
			P("start");
			for (int i = 0; i < 4; i++) { game.Run("frames 15"); P("f"); }
			game.Run("click Logo"); P("logo clicked");
			game.Run("frames 10"); P("+10");
			game.Run("frames 100"); P("+100");
			game.Run("click Devolve");P("devolve");
			for (int i = 0; i < 10; i++) { game.Run("frames 15"); P("f"); }
			game.OpenStrand(0); P("strand");
			game.Run("key StepForward"); P("fwd");
			game.Run("frames 10"); P("+10");
			game.Run("frames 30"); P("+30");
			game.Run("key StepBackward"); P("back");
			game.Run("frames 30"); P("+30");
			game.Run("key VolumeDown", "key VolumeDown", "key Mute"); P("keys");
			game.Run("key VolumeUp", "key Mute"); P("keys");
			game.Solve(); P("solved");
			for (int i = 0; i < 30; i++) { game.Run("frames 10"); P("f"); }
		}
	}
}
