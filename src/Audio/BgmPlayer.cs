/*
 * Plays background music on sources rented from the BGM pool, found by key in the clip list. If a
 * source for the same entry is already playing, Play chains a fade-out of that source before the
 * start; otherwise it starts at once. Starting returns finished sources, then rents one while
 * fewer than DuplicateSize are rented.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace AlriLin.Audio {
    public class BgmPlayer {
        private readonly PlayerArgument _argument;

        public BgmPlayer(PlayerArgument argument) {
            _argument = argument;
        }

        public void Play(Enum @enum, float fadeSpeedRate = 0.9f) {
            Play(@enum.ToString(), fadeSpeedRate);
        }

        public void Play(string identifierKey, float fadeSpeedRate = 0.9f) {
            // 見つからない場合はBGM再生の対象外にする
            var (isNotNull, audioInfo) = _argument.Clip.GetBgmAudioInfo(identifierKey);

            if (!isNotNull) {
                Debug.LogError($"指定されたBGMがありません{identifierKey}");
                return;
            }

            // 前の奴が完了したら、次の奴を流す
            var source = _argument.Pool.Bgm.RentList(audioInfo).FirstOrDefault(s => s.isPlaying);
            if (source != null) {
                FadeOutBgmAsObservable(audioInfo, fadeSpeedRate)
                    .Concat(PlayAsObservable(audioInfo))
                    .Subscribe();
            }
            else {
                PlayAsObservable(audioInfo).Subscribe();
            }
        }

        /// <summary>
        /// Each frame lowers the volume by deltaTime × speed × 2 until it drops below 0.1. At the
        /// default 0.9 a source at volume 1 falls by 1.8 per second and ends in about 0.5 s; it is
        /// then stopped and returned, and completion lets Concat continue.
        /// </summary>
        IObservable<Unit> FadeOutBgmAsObservable(AudioInfo info, float fadeOutSpeed = 0.9f)
            => Observable.Create<Unit>(observer => {
                // Takes the first source rented for this entry, whether or not it is playing; a
                // missing or silent source ends the sequence with an error.
                var nowPlaySource = _argument.Pool.Bgm.RentList(info).FirstOrDefault();

                // nowPlaySourceがnullの場合は流しているものがないのでreturn
                if (nowPlaySource == null) {
                    observer.OnError(new Exception("曲が再生されていません"));
                    return Disposable.Empty;
                }

                if (!nowPlaySource.isPlaying) {
                    observer.OnError(new Exception("Not Playing BGM..."));
                    return Disposable.Empty;
                }

                if (nowPlaySource.isPlaying) {
                    return Observable
                        .EveryUpdate()
                        .Select(_ => nowPlaySource.volume -= Time.deltaTime * fadeOutSpeed * 2)
                        .TakeWhile(vol => 0.1f <= vol)
                        .DoOnCompleted(() => {
                            nowPlaySource.Stop();
                            // remove playedSource from RentList
                            // and return it to the pool
                            _argument.Pool.Bgm.Return(info, nowPlaySource);
                            observer.OnCompleted();
                        })
                        .Subscribe()
                        .AddTo(nowPlaySource);
                }
                
                observer.OnCompleted();
                return Disposable.Empty;
            });

        IObservable<Unit> PlayAsObservable(AudioInfo audioInfo) {
            // This runs when the observable is built, not when it is subscribed, so in Play's fade
            // chain finished sources are returned before the fade begins.
            ReturnNoPlayingSource(audioInfo);

            return Observable.Create<Unit>(observer => {
                // Checked at subscription, after any fade: with DuplicateSize 5 and five rented
                // sources, an error is emitted and nothing plays.
                if (audioInfo.DuplicateSize <= _argument.Pool.Bgm.RentList(audioInfo).Count) {
                    observer.OnError(new Exception($"{audioInfo.DisplayName} MAX_DUPLICATE_SIZE"));
                    return Disposable.Empty;
                }

                //Observableの場合、この時点で再生すると前の音楽が残っているため停止させない
                //BGMStop()は外部から呼ぶようにする。
                var newPlayer = _argument.Pool.Bgm.Rent(audioInfo);
                newPlayer.clip = audioInfo.AudioClip;
                newPlayer.volume = audioInfo.Volume;
                newPlayer.outputAudioMixerGroup = audioInfo.AudioMixerGroup;
                newPlayer.Play();

                return Disposable.Empty;
            });
        }

        public void Stop() {
            _argument.Pool.Bgm.ReturnAll();
        }

        public void FadeOut(string identifierKey, float fadeSpeedRate = 0.9f) {
            // 見つからない場合はBGM再生の対象外にする
            var (isNotNull, audioInfo) = _argument.Clip.GetBgmAudioInfo(identifierKey);

            if (!isNotNull) {
                Debug.LogError($"指定されたBGMがありません{identifierKey}");
                return;
            }

            // Errors, such as having no playing source for the entry, go to the error log instead
            // of being thrown.
            FadeOutBgmAsObservable(audioInfo, fadeSpeedRate)
                .Subscribe(_ => { }, Debug.LogError);
        }

        void ReturnNoPlayingSource(AudioInfo key) {
            // Listから
            var nonPlayingSourceList =
                _argument.Pool.Bgm.RentList(key).FindAll(source => source.isPlaying == false);

            nonPlayingSourceList.ForEach(source => { _argument.Pool.Bgm.Return(key, source); });
        }
    }
}
