/*
 * Drives the audio layer and the render layers through Harness and checks their state. The audio
 * tests check that the music track follows the game state and that Tab or the end of a loop moves
 * it on. They also check that the low-pass filter and pitch ease toward a clamped target, and that
 * cue volumes follow the sound setting. The drawing tests check that each render layer's mesh is
 * sized in steps of 64 quads between 256 and 2752 and padded past the quads drawn. Keys and frames
 * are given to Harness.Do as command strings, and one-shot sources are found by name among
 * Engine.Objects.
 */
using System;
using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

public class AudioDrawingTests
{
	/// <summary>
	/// Music is the AudioSource on the same object as the audio layer, so its clip, time, volume
	/// and pitch show what the layer is playing.
	/// </summary>
	static UnityAudioLayer Audio => Harness.Manager.audio_layer_script;
	static AudioSource Music => Audio.GetComponent<AudioSource>();

	/// <summary>
	/// FindLast takes the newest object with that name, so right after a cue it is the source just
	/// made. With no such object the call on null throws.
	/// </summary>
	static AudioSource Last(string name) {
		return Engine.Objects.FindLast(o => o.name == name).GetComponent<AudioSource>();
	}

	[Fact]
	public void MusicFollowsTheStateAndKeysToggleSound() {
		RGame g = Harness.AtMainMenu();
		AudioLowPassFilter filter = Audio.GetComponent<AudioLowPassFilter>();
		Assert.Equal(0, Audio.current_track);
		Assert.True(Music.isPlaying);

		// After Minus then DownArrow the next one-shot source is expected at volume 0; Minus then
		// UpArrow gives it some volume again.
		Harness.Do("press Minus", "press DownArrow");
		Assert.Equal(0f, Last("One shot audio").volume);
		Harness.Do("press Minus", "press UpArrow");
		Assert.True(Last("One shot audio").volume > 0f);
		// After 300 frames, Equals is expected to stop the music.
		Harness.Do("frames 300", "press Equals");
		Assert.False(Music.isPlaying);

		// turned on again in another state: that state's clip
		Harness.ToWave();
		Assert.Equal(GameSubState.GAMEPLAY, (GameSubState)g.sub_state);
		Harness.Do("press Equals");
		int track = Audio.current_track;
		// Gameplay tracks are indices 2 to 4; which one plays is not fixed.
		Assert.InRange(track, 2, 4);
		Assert.True(Music.isPlaying);
		Assert.Same(Audio.music_clips[track], Music.clip);
		// Turning sound back on restarts the clip from near its start, within 0.1 s.
		Assert.InRange(Music.time, 0f, 0.1f);

		float full = Music.volume;
		Harness.Do("press Escape", "frames 30");
		Assert.True(g.paused);
		// Pausing is expected to scale the music to 30%: for example, a full volume of 0.8 gives
		// 0.24. Unpausing restores it, and the cutoff stays at its open 22000.
		Assert.Equal(full * 0.3f, Music.volume, 4);
		Harness.Do("press Escape", "frames 30");
		Assert.Equal(full, Music.volume, 4);
		Assert.Equal(22000f, filter.cutoffFrequency);

		// After the player's death the filter settles at the same values as the clamped top of 0.9
		// in MusicFilterEasesTowardItsClampedTarget: a cutoff of 400 and a pitch of 0.55.
		g.player_manager.player[0].Destroy();
		Harness.Do("frames 60");
		Assert.Equal(400f, filter.cutoffFrequency, 0);
		Assert.Equal(0.55f, Music.pitch, 4);

		// Tab: the next gameplay track, and it stays
		Harness.Do("press Tab", "frames 10");
		// The next gameplay track wraps within 2 to 4: 2 gives 2+1%3=3, 3 gives 4, and 4 gives
		// 2+0=2.
		Assert.Equal(2 + (track - 1) % 3, Audio.current_track);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void MusicFilterEasesTowardItsClampedTarget() {
		Harness.Fresh();
		UnityAudioLayer a = Audio;
		AudioLowPassFilter filter = a.GetComponent<AudioLowPassFilter>();
		// From 0, each call is expected to move current_filter up by 0.2 toward 1.5 and stop at
		// 0.9, so the last two calls both give 0.9.
		foreach(float f in new[] { 0.2f, 0.4f, 0.6f, 0.8f, 0.9f, 0.9f }) {
			a.AdjustMusicFilter(1.5f);
			Assert.Equal(f, a.current_filter, 4);
		}
		Assert.Equal(0.55f, Music.pitch, 4);
		Assert.Equal(400f, filter.cutoffFrequency, 1);
		Assert.Equal(2.8f, filter.lowpassResonaceQ, 4);
		// Downward, the steps are 0.1 and stop exactly on the target, so 0.9 goes to 0.8, 0.7, 0.6
		// and then 0.55.
		foreach(float f in new[] { 0.8f, 0.7f, 0.6f, 0.55f, 0.55f }) {
			a.AdjustMusicFilter(0.55f);
			Assert.Equal(f, a.current_filter, 4);
		}
		// A negative target clamps to 0; ten calls are enough from 0.55, and at 0 the pitch is 1
		// and the cutoff 22000.
		for(int i = 0; i < 10; i++) {
			a.AdjustMusicFilter(-1f);
		}
		Assert.Equal(0f, a.current_filter);
		Assert.Equal(1f, Music.pitch);
		Assert.Equal(22000f, filter.cutoffFrequency);
		// An upward step of 0.2 from 0 stops at the 0.1 target instead of going past it.
		a.AdjustMusicFilter(0.1f);
		Assert.Equal(0.1f, a.current_filter, 4);
	}

	[Fact]
	public void GameplayTracksCycleWhenTheirLoopEnds() {
		Harness.Fresh();
		Harness.Do("frames 2");
		UnityAudioLayer a = Audio;
		// With gameplay_cycle at 2, PlayGameplayTrack is expected to choose track 4.
		a.gameplay_cycle = 2;
		a.PlayGameplayTrack();
		Assert.Equal(4, a.current_track);
		// wrap puts playback 0.01 s before the clip's end and lets two frames run, so the loop
		// point is passed.
		Action wrap = () => {
			Music.time = Music.clip.length - 0.01f;
			Harness.Do("frames 2");
		};
		wrap();
		Assert.Equal(2, a.current_track);
		Assert.True(Music.isPlaying);
		wrap();
		Assert.Equal(3, a.current_track);

		// With cycling off, the same gameplay track keeps playing after its loop ends.
		a.music_cycle = false;
		wrap();
		Assert.Equal(3, a.current_track);
		Assert.True(Music.isPlaying);

		a.music_cycle = true;
		// Track 0 is not a gameplay track, so reaching its end keeps it.
		a.PlayMusic(0);
		wrap();
		Assert.Equal(0, a.current_track);
	}

	[Fact]
	public void PitchedCueTakesItsVolume() {
		Harness.Fresh();
		UnityAudioLayer a = Audio;
		a.PlayCue(2);
		AudioSource plain = Last("One shot audio");
		// The pitch offset adds to 1, so 0.25 gives 1.25, and the volume factor scales the plain
		// cue's volume, so 0.5 halves it.
		a.PlayCuePitchedVolume(2, 0.25f, 0.5f);
		AudioSource pitched = Last("Pitched Sound effect");
		Assert.Same(plain.clip, pitched.clip);
		Assert.Equal(1.25f, pitched.pitch);
		Assert.Equal(plain.volume * 0.5f, pitched.volume, 5);
	}

	/// <summary>
	/// Expected quad capacity: at least 256, rounded up to a multiple of 64 above that, and at most
	/// 2752. For example, 257 gives 256+(1+63)/64*64=320, and 9000 gives 9024, which is capped to
	/// 2752.
	/// </summary>
	static int Step(int quads) {
		return Math.Min(2752, 256 + Math.Max(0, quads - 256 + 63) / 64 * 64);
	}

	[Fact]
	public void EachFrameFillsTheLayersAndMeshesFollowInSteps() {
		RGame g = Harness.AtMainMenu();
		Harness.ToWave();
		UnityRenderLayer[] layers = Harness.Manager.render_layer_script;
		// Every layer has quads drawn during a wave.
		Assert.All(layers, l => Assert.True(l.quadIndex > 0));

		// the death's blast grows the layers, the select screen empties them again
		g.player_manager.player[0].Destroy();
		int biggest = 0;
		for(int i = 0; i < 130; i++) {
			Harness.Do("frames 1");
			foreach(UnityRenderLayer l in layers) {
				// Each mesh holds 4 vertices and 6 triangle indices per quad of capacity, not per
				// quad drawn.
				Assert.Equal(4 * Step(l.quadIndex), l.mesh.vertices.Length);
				Assert.Equal(6 * Step(l.quadIndex), l.mesh.triangles.Length);
				biggest = Math.Max(biggest, l.mesh.vertices.Length / 4);
			}
		}
		// The blast pushed at least one layer past the minimum of 256 quads.
		Assert.True(biggest > 256);
		Harness.Do("frames 90", "press DownArrow", "press Return", "frames 30");
		Assert.Equal(GameState.GS_WAVES_SELECT, g.game_state);
		// Only the first five layers are checked: they are empty and their meshes are back at 256
		// quads, that is, 1024 vertices.
		for(int k = 0; k < 5; k++) {
			Assert.Equal(0, layers[k].quadIndex);
			Assert.Equal(4 * 256, layers[k].mesh.vertices.Length);
		}
	}

	[Fact]
	public void EndDrawingPicksTheSmallestStepCapsAndBlanksTheRest() {
		Harness.Fresh();
		UnityRenderLayer l = Harness.Manager.render_layer_script[0];
		// Each row is the quads drawn, the expected capacity, and whether meshReset is expected.
		// The reset follows a change of capacity: 257 after 256 resets, 9000 after 2752 stays
		// capped without a reset, and 100 after 2752 shrinks to 256 and resets.
		int[,] cases = { { 0, 256, 0 }, { 256, 256, 0 }, { 257, 320, 1 }, { 320, 320, 0 }, { 321, 384, 1 }, { 2752, 2752, 1 }, { 9000, 2752, 0 }, { 100, 256, 1 } };
		for(int i = 0; i < cases.GetLength(0); i++) {
			l.EndDrawing(cases[i, 0]);
			Assert.Equal(cases[i, 1], l.numTotalQuads);
			Assert.Equal(cases[i, 1] * 4, l.b_vertices.Length);
			Assert.Equal(cases[i, 1] * 6, l.b_triIndices.Length);
			Assert.Equal(cases[i, 2] == 1, l.meshReset);
		}

		// Ten quads are drawn into a 256-quad buffer. Vertices 0 to 39 are copied, and 40 to 1023
		// are blanked to (0,0,5). The staging array beyond the buffer, at index 1024, is left as
		// it was.
		for(int v = 0; v < 1100; v++) {
			l.MXvertices[v] = new Vector3(5, 5, 5);
		}
		l.EndDrawing(10);
		Assert.Equal(new Vector3(5, 5, 5), l.b_vertices[39]);
		Assert.Equal(new Vector3(0, 0, 5), l.b_vertices[40]);
		Assert.Equal(new Vector3(0, 0, 5), l.b_vertices[1023]);
		Assert.Equal(new Vector3(5, 5, 5), l.MXvertices[1024]);
	}

	[Fact]
	public void IceShardBurstDrawsSeveralShardFrames() {
		Harness.AtMainMenu();
		RGame g = Harness.ToWave();
		Harness.Calm(g);
		// A bomb 600 units above the player is given 1 damage, and 20 frames later its ice shards
		// are counted.
		Harness.Place(g, g.player_manager.player[0].position + new Vector2(0f, 600f), EnemyType.BOMB).ApplyDamage(1f, true);
		Harness.Do("frames 20");
		// the shards' normal maps come first on the rr layer
		int shards = g.particle_manager[(int)ParticleType.ICE_SPARK].particle.Count(p => p.alive);
		Vector2[] uv = Harness.Manager.render_layer_script[4].mesh.uv;
		// Different first uv values among the first shard quads show that more than one shard
		// frame is drawn.
		Assert.True(Enumerable.Range(0, shards).Select(i => uv[4 * i]).Distinct().Count() > 1);
	}
}
