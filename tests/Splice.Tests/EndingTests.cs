/*
 * Plays the game to its end and checks the slides, audio and display effects that follow.
 * FinishTheGame opens strand 6, solves it and clicks Next. LastStrand seeds Sequence0006Available,
 * Level0048Available and LastSequenceLoaded=6, plus any extra keys it is given.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Credits, epilogue and end slides; sounds, music, palettes and display effects; driven as the example host drives them.
public class EndingTests {

	static Game FinishTheGame(Game game) {
		game.OpenSequences();
		game.OpenStrand(6);
		game.Solve();
		game.Run("frames 200", "click Win(Clone)/Buttons/Next", "frames 60");
		return game;
	}

	static string[] LastStrand(params string[] more) {
		return new[] { "Sequence0006Available=1", "Level0048Available=1", "LastSequenceLoaded=6" }.Concat(more).ToArray();
	}

	[Fact]
	public void TheCreditsRollTheEpilogueSwitchesInAndEndSlidesClose() {
		// In a Demo build the last strand leads to the demo-over slide without Credits, and its
		// Next goes to a logo slide with no Epilogue button.
		using (Game game = FinishTheGame(new Game("--build", "Demo").Progress(LastStrand()))) {
			Assert.IsType<DemoOverSlide>(Game.Current);
			string dump = game.Run("click Preorder", "dump");
			Assert.Contains("END OF DEMO", dump);
			Assert.DoesNotContain("click: Credits", dump);
			game.Run("click Bottom/Button/Next", "frames 60");
			Assert.IsType<LogoSlide>(Game.Current);
			Assert.DoesNotContain("Buttons/Epilogue", game.Run("dump"));
		}
		using (Game game = FinishTheGame(new Game().Progress(LastStrand("Level0049Complete=1", "Level0050Complete=1")))) {
			Assert.Contains("click: Credits", game.Run("dump"));
			Assert.Equal(1, PlatformManager.Cloud.GetInt("GameFinished"));
			IOSNoise noise = (IOSNoise)UnityEngine.Object.FindObjectOfType(typeof(IOSNoise));
			DynamicCamera camera = Camera.main.GetComponent<DynamicCamera>();
			Vignetting hudVignette = GameObject.Find("Hud Camera").GetComponent<Vignetting>();
			game.Run("click Credits", "frames 10");
			// Once the credits start, the grain rises above 1 and the HUD cursor is removed, and
			// 80 frames later PlaySound gives null for UISelect.
			Assert.True(noise.grainIntensityMax > 1);
			Assert.Null(GameObject.Find("Hud Camera/Cursor"));
			game.Run("frames 80");
			Assert.Null(Splice.Sfx.PlaySound("UISelect"));
			game.Run("frames 150");
			// Exactly 49 slides of the plain Slide type exist, and the credit roll holds one
			// TextMesh for each line or comma-separated part of Credits.txt, in order.
			Assert.Equal(49, Splice.slidesList.Count(s => s.GetType() == typeof(Slide)));
			Assert.Equal(File.ReadAllText(Application.dataPath + "/Resources/Credits.txt").Split('\n', ','),
				GameObject.Find("Hud Camera/CreditRoll/TextLines").GetComponentsInChildren<TextMesh>().Select(t => t.text));
			Assert.Equal(0.01f, camera.movementSmoothing);
			Assert.True(hudVignette.enabled);
			float top = camera.transform.position.y;
			game.Run("frames 600");
			Assert.True(camera.transform.position.y < top - 10);
			// 1200 more frames end the roll and take the game out of normal mode, and the camera,
			// vignette, grain and cursor settings move away from their credit values.
			game.Run("frames 1200");
			Assert.Equal("Epilogue Logo Slide", Game.Current.name);
			Assert.False(Splice.isNormal);
			Assert.Equal("Track7", Splice.Music.currentTrack.track);
			Assert.Equal(0.05f, camera.movementSmoothing);
			Assert.False(hudVignette.enabled);
			Assert.Equal(0.2f, noise.grainIntensityMax);
			Assert.NotNull(GameObject.Find("Hud Camera/Cursor"));
			// The Epilogue button toggles between the epilogue and normal logo slides, and
			// clicking Logo on the epilogue one opens EPILOGUE 01.
			game.Run("click Buttons/Epilogue", "frames 30");
			Assert.Equal("Logo Slide", Game.Current.name);
			game.Run("click Buttons/Epilogue", "frames 30", "click Logo", "frames 150");
			Assert.Contains("Title = \"EPILOGUE 01\"", game.Run("dump"));
			// Solving epilogue strand 2 records EpilogueFinished; the toggle then brings back
			// normal mode, yet a restart still opens on the epilogue logo slide.
			game.OpenStrand(2);
			game.Solve();
			game.Run("frames 200", "click Win(Clone)/Buttons/Next", "frames 60");
			Assert.Contains("EPILOGUE COMPLETE", game.Run("dump"));
			Assert.Equal(1, PlatformManager.Cloud.GetInt("EpilogueFinished"));
			game.Run("click Bottom/Button/Next", "frames 30", "click Buttons/Epilogue", "frames 30");
			Assert.True(Splice.isNormal);
			game.Restart();
			Assert.Equal("Epilogue Logo Slide", Game.Current.name);
			Assert.Contains("Title = \"EPILOGUE 01\"", game.Run("click Logo", "frames 150", "dump"));
		}
	}

	[Fact]
	public void SoundsMusicPalettesAndSeekingFollowPlay() {
		using (Game game = new Game().Progress("Sequence0001Available=1", "LastSequenceLoaded=1")) {
			AudioSource track1 = GameObject.Find("Managers/BgmTrack1").audio;
			Assert.InRange(track1.volume, 0.1f, 0.9f);
			game.Run("frames 40");
			Assert.Same(track1, Splice.Music.GetBgm().source);
			Assert.Equal(1, track1.volume);
			game.Run("click Logo");
			Sfx whoosh = GameObject.Find("Managers/SFX WhooshIn").GetComponent<Sfx>();
			Assert.True(whoosh.audio.isPlaying);
			Assert.InRange(whoosh.audio.pitch, 0.8f, 1);
			Assert.NotNull(GameObject.Find("Managers/SFX UISpliceLogo"));
			Assert.Equal(1, Splice.Colors.GetPaletteId());
			Assert.Equal(Splice.Colors.levels[1].uiPrimary, Host.Find("Mutate/MutateButtonBlank").GetComponent<Quad>().color);
			game.Run("frames 60");
			// A destroyed Unity object converts to false, so the whoosh effect must be gone 60
			// frames after it played.
			Assert.False(whoosh);
			game.Run("click Devolve", "frames 110");
			Assert.Equal(0, Splice.Colors.GetPaletteId());
			Assert.InRange(GameObject.Find("Managers/BgmTrack0").audio.volume, 0.01f, 0.5f);
			// Devolve moves to palette 0, fades Track0 in and Track1 out, and 60 frames later the
			// Track1 source is destroyed.
			Assert.InRange(track1.volume, 0, 0.5f);
			game.Run("frames 60");
			Assert.False(track1);
			Bgm bgm = Splice.Music.GetBgm();
			Assert.Equal("Track0", bgm.source.clip.name);
			game.OpenStrand(0);
			IOSNoise noise = (IOSNoise)UnityEngine.Object.FindObjectOfType(typeof(IOSNoise));
			game.Run("key StepForward");
			Assert.Equal(1.5f, bgm.pitch);
			Assert.Equal(Splice.Display.seekIntensity, noise.grainIntensityMin);
			game.Run("key StepBackward");
			Assert.Equal(0.5f, bgm.pitch);
			// Two VolumeDown presses give 0.8 and one VolumeUp gives 0.9, so each press changes
			// the volume by 0.1; the first Mute pauses the listener and the second unpauses it.
			game.Run("frames 20", "key VolumeDown", "key VolumeDown", "key Mute");
			Assert.Equal(0.1f, noise.grainIntensityMin);
			Assert.Equal(0.8f, AudioListener.volume, 3);
			Assert.True(AudioListener.pause);
			game.Run("key VolumeUp", "key Mute");
			Assert.Equal(0.9f, AudioListener.volume, 3);
			Assert.False(AudioListener.pause);
			game.Solve();
			game.Run("frames 172");
			Assert.Equal(0.65f, bgm.source.volume, 3);
			Assert.True(GameObject.Find("Managers/SFX Success").audio.isPlaying);
			Assert.Equal(1, bgm.pitch);
		}
	}

	[Fact]
	public void PaletteIdsAreClampedWithAWarningAndAPlayingTrackIsNotReloaded() {
		using (Game game = new Game()) {
			game.Run("frames 60");
			Bgm bgm = Splice.Music.GetBgm();
			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			// Console output is swapped around FadeToPalette so its warning can be read; id 99
			// clamps to the last palette, and -1 clamps to 0.
			Splice.Colors.FadeToPalette(99);
			Console.SetOut(stdout);
			Assert.Contains("[Warning] There is no color entry for id 99", log.ToString());
			Assert.Equal(Splice.Colors.levels.Count - 1, Splice.Colors.GetPaletteId());
			Splice.Colors.FadeToPalette(-1);
			Assert.Equal(0, Splice.Colors.GetPaletteId());
			// Selecting the track that is already playing keeps the same Bgm object, and switching
			// to track 1 and back within 10 frames still ends on Track0.
			Splice.Music.SelectTrack(0);
			game.Run("frames 90");
			Assert.Same(bgm, Splice.Music.GetBgm());
			Splice.Music.SelectTrack(1);
			game.Run("frames 10");
			Splice.Music.SelectTrack(0);
			game.Run("frames 250");
			Assert.Equal("Track0", Splice.Music.GetBgm().source.clip.name);
		}
	}
}
