/*
 * Hook that preloads and trims the audio source pools. It reads PlayerArgument, so it needs
 * DefaultClipHook to have set that first. It preloads a share of the SE entries and two BGM
 * sources, then starts shrink timers for both pools.
 */
using System;
using AlriLin.Hook;
using UniRx;
using UnityEngine;

namespace AlriLin.Audio.Hook {
    public class ShrinkTimerHook : Hooker
    {
        const int PreLoadThreshold = 2;
        const int BgmPreLoadCount = 2;

        [SerializeField] Shrinker _seShrinker;
        [SerializeField] Shrinker _bgmShrinker;
        [SerializeField, Header("最初にプールさせるSEを総数から算出します")] float _defaultSeInstantiate = 0.5f;

        public override void Hook(object present, object baseManager)
        {
            var audioData = ((Sound.AudioData) present);
            var audio = (Sound) baseManager;
            var argument = audioData.PlayerArgument;
            
            var seCount = argument.Clip.SeList.Count;

            // The cast truncates the result: 7 SE entries at 0.5 preload 3 sources, and a single
            // entry preloads none.
            var instantiateCount = (int) (seCount * _defaultSeInstantiate);
            
            argument.Pool.Se.PreloadAsync(instantiateCount, PreLoadThreshold).Subscribe();
            argument.Pool.Bgm.PreloadAsync(BgmPreLoadCount, PreLoadThreshold).Subscribe();

            // The timer subscriptions are added to the Sound manager's CompositeDisposable, so
            // disposing it stops both timers.
            audio.CompositeDisposable.Add(argument.Pool.Se.StartShrinkTimer(TimeSpan.FromSeconds(_seShrinker.Time),
                _seShrinker.Percent,
                _seShrinker.MinSize));
            audio.CompositeDisposable.Add(argument.Pool.Bgm.StartShrinkTimer(TimeSpan.FromSeconds(_bgmShrinker.Time),
                _bgmShrinker.Percent,
                _bgmShrinker.MinSize));
        }
    }
}
