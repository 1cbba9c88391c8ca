/*
 * Exercises the Sound manager's SE and BGM players, the ShrinkTimerHook that sizes the SE source
 * pool, SourcePool on its own, and SoundSetting's link to the audio mixer. The tests boot the
 * World, advance time with EngineHost.RunFrames and then inspect the pooled AudioSource objects.
 * Sources reads the pools by child index, SE first and BGM second, and counts an active GameObject
 * as rented. Failed plays are checked through the messages Errors() returns.
 */
using System.Linq;
using AlriLin.Audio;
using AlriLin.Audio.Config;
using AlriLin.Audio.Hook;
using AlriLin.DI;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace AlriLin.Tests
{
    public class AudioTests : World
    {
        private enum Se
        {
            Click
        }

        // Every source of the Sound manager's SE (0) or BGM (1) pool; rented ones are active.
        private static AudioSource[] Sources(Sound sound, int pool, bool rentedOnly = false)
        {
            // Each child under the pool's transform carries one AudioSource.
            return sound.AudioSourceParentTransform.GetChild(pool).Cast<Transform>().Select(t => t.GetComponent<AudioSource>())
                .Where(s => !rentedOnly || s.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void SePlayerPlaysPooledSourcesAndLogsBadPlays()
        {
            Boot();
            var sound = this.GetManager<Sound>();
            var info = sound.ClipList.SeList[0];
            info.Volume = 0.5f;
            info.DuplicateSize = 2;
            // With DuplicateSize 2, only two of the three Click plays below may sound at once, and
            // the third is refused.
            info.AudioMixerGroup = new AudioMixerGroup();
            var player = sound.SePlayer;
            // The 0.5 here is the delay the later comment mentions, not a volume: every source is
            // asserted at 0.5 because info.Volume is 0.5.
            player.Play("Click", 0.5f);
            player.Play(Se.Click);
            player.Play("Click");
            player.Play("Missing");

            var sources = Sources(sound, 0, true);
            Assert.Equal(2, sources.Length);
            Assert.All(sources, s => Assert.Equal((info.AudioClip, 0.5f, info.AudioMixerGroup, false, true),
                (s.clip, s.volume, s.outputAudioMixerGroup, s.loop, s.isPlaying)));
            // Exactly two errors, in order: the refused third Click play, then the unknown name.
            Assert.Collection(Errors(), e => Assert.Contains("MAX_DUPLICATE_SIZE", e), e => Assert.EndsWith("Missing", e));

            // The 1 s clip has ended, the one delayed by 0.5 s plays on; a new play takes the ended source back.
            EngineHost.RunFrames(70);
            // The first source got the delayed play, so it is the one still sounding.
            Assert.Equal(new[] { true, false }, sources.Select(s => s.isPlaying));
            player.Play("Click");
            // The ended source is rented again instead of a third one, so the rented set is still
            // the same two.
            Assert.Equal(sources, Sources(sound, 0, true));
            Assert.True(sources[1].isPlaying);

            player.Stop();
            Assert.Empty(Sources(sound, 0, true));
            // Stop hands every SE source back, stopped and with its clip cleared.
            Assert.All(sources, s => Assert.False(s.isPlaying || s.clip != null));
        }

        [Fact]
        public void BgmPlayerLoopsAndFadesTheOldSourceOutBeforePlayingAgain()
        {
            Boot();
            var sound = this.GetManager<Sound>();
            var player = sound.BgmPlayer;
            player.Play("Title");
            // An unknown name only logs an error (checked at the end) and leaves the Title source
            // playing.
            player.FadeOut("Missing");
            var first = Sources(sound, 1, true).Single();
            EngineHost.RunFrames(120);
            Assert.True(first.loop && first.isPlaying);

            player.Play("Title");
            EngineHost.RunFrames(10);
            // Playing Title again while it plays fades the old source first: 10 frames in, its
            // volume is 0.7 and no new source is rented yet.
            Assert.Equal(0.7f, first.volume, 3);
            Assert.Equal(new[] { first }, Sources(sound, 1, true));
            EngineHost.RunFrames(25);
            Assert.False(first.isPlaying || first.gameObject.activeSelf);
            // A different source, since the first is now inactive, takes over at full volume.
            var second = Sources(sound, 1, true).Single();
            Assert.True(second.loop && second.isPlaying && second.volume == 1f);

            // A source that stopped by itself is handed back, and the music plays again at once.
            second.Stop();
            player.Play("Title");
            Assert.True(Sources(sound, 1, true).Single().isPlaying);

            player.FadeOut("Title");
            EngineHost.RunFrames(35);
            // A fade of the playing name has finished within 35 frames and returns its source.
            Assert.Empty(Sources(sound, 1, true));
            player.Play("Title");
            player.Stop();
            // Stop straight after Play returns the source at once, without waiting for a fade.
            Assert.Empty(Sources(sound, 1, true));
            Assert.EndsWith("Missing", Assert.Single(Errors()));
        }

        [Fact]
        public void ShrinkTimerHookPreloadsAndTrimsIdleSourcesToItsFloor()
        {
            var hook = Resources.Load<ShrinkTimerHook>("Hook/Sound/SoundHook");
            EngineHost.SetField(hook, "_defaultSeInstantiate", 8f);
            // The hook asset is edited before Boot so that startup uses these values.
            EngineHost.SetField(hook, "_seShrinker", new Shrinker { Time = 1f, Percent = 0.5f, MinSize = 3 });
            Boot(8);
            var sound = this.GetManager<Sound>();

            Assert.Equal(8, Sources(sound, 0).Length);
            Assert.Empty(Sources(sound, 0, true));
            EngineHost.RunFrames(60);
            Assert.Equal(4, Sources(sound, 0).Length);
            EngineHost.RunFrames(120);
            // The counts fit halving with a floor of MinSize: 8 becomes 4, then 4 would give 2,
            // which is raised to 3.
            Assert.Equal(3, Sources(sound, 0).Length);
            // The SE shrinker leaves the BGM pool at 2 sources.
            Assert.Equal(2, Sources(sound, 1).Length);
        }

        [Fact]
        public void SourcePoolRentsAndReturnsPerKey()
        {
            var prefab = EngineHost.CreatePrefab("Source").AddComponent<AudioSource>();
            // Built straight from a prefab without Boot; Se picks the SE side.
            var pool = new SourcePool(new GameObject("parent").transform, prefab, prefab).Se;
            var a = new AudioInfo();
            var b = new AudioInfo();
            var first = pool.Rent(a);
            var second = pool.Rent(b);

            pool.Return(b, first);
            // first was rented for a, so returning it under b leaves it in a's list.
            Assert.Equal(new[] { first }, pool.RentList(a));
            pool.Return(a, first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.Rent(b));
            // b's list keeps rent order, so the reused first comes after second.
            Assert.Equal(new[] { second, first }, pool.RentList(b));
            Assert.Empty(pool.RentList(a));
        }

        private static float[] Mixer()
        {
            var mixer = Container.BindToManager<Sound>().AudioMixer;
            // A parameter that GetFloat cannot find reads as NaN.
            return new[] { "SeVol", "BgmVol", "SeMasterVol", "BgmMasterVol" }.Select(n => mixer.GetFloat(n, out var v) ? v : float.NaN).ToArray();
        }

        [Fact]
        public void SoundSettingDrivesTheMixerAndSavesForTheNextStart()
        {
            Boot();
            var setting = this.GetManager<SoundSetting>();
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Mixer());
            setting.Se.Volume.Value = 0.25f;
            setting.Bgm.Volume.Value = 0.5f;
            setting.Se.Enable.Value = false;
            setting.IsVibrationEnable = false;
            // The numbers fit a linear map of volume onto -80..0 (0.25 gives -60, 0.5 gives -40),
            // and the disabled SE channel puts SeMasterVol at -80.
            Assert.Equal(new[] { -60f, -40f, -80f, 0f }, Mixer());
            setting.Save();

            EngineHost.Reset();
            Program.Setup(DataPath);
            Boot();
            setting = this.GetManager<SoundSetting>();
            // After the reset and setup, a fresh Boot must read back what Save wrote: the same
            // mixer values and vibration flag.
            Assert.Equal(new[] { -60f, -40f, -80f, 0f }, Mixer());
            Assert.False(setting.IsVibrationEnable);
        }
    }
}
