/*
 * Plays sound effects on pooled sources found by key. Each request first returns the entry's
 * finished sources, then rents a new one only while fewer than DuplicateSize are rented. It copies
 * clip, volume and mixer group onto the source and starts it after the given delay. An unknown key
 * or too many copies is logged, not thrown.
 */
using System;
using System.Linq;
using UniRx;

namespace AlriLin.Audio {
    /// <summary>
    /// this plays SE.
    /// </summary>
    public class SePlayer
    {
        readonly PlayerArgument _argument;

        public SePlayer(PlayerArgument argument) {
            _argument = argument;
        }

        public void Play(Enum @enum, float delay = 0.0f) {
            Play(@enum.ToString(), delay);
        }
        
        public void Play(string identifierKey, float delay = 0.0f) {
            var (isNotNull, audioInfo) = _argument.Clip.GetSeAudioInfo(identifierKey);

            // 見つからない場合はSE再生の対象外にする
            if (!isNotNull)
            {
                UnityEngine.Debug.LogError($"指定されたSEがありません{identifierKey}");
                return;
            }
            
            // The error handler sends failures such as MAX_DUPLICATE_SIZE to the log instead of
            // throwing them.
            PlayAsObservable(audioInfo, delay)
                .Subscribe(_ => { }, UnityEngine.Debug.LogError);
        }

        IObservable<Unit> PlayAsObservable(AudioInfo info, float delay = 0.0f)
        {
            // This runs when the observable is built, so the duplicate count below already
            // excludes sources that have finished playing.
            ReturnNoPlayingSource(info);
            

            if (_argument.Clip.SeList.Count <= 0)
            {
                return Observable
                    .Timer(TimeSpan.FromTicks(1))
                    .AsUnitObservable()
                    .Concat(PlayAsObservable(info, delay));
            }

            return Observable.Create<Unit>(observer =>
            {
                // Checked at subscription: with DuplicateSize 5 and five sources of this entry
                // still playing, a sixth request errors and nothing plays.
                if (info.DuplicateSize <= _argument.Pool.Se.RentList(info).Count)
                {
                    observer.OnError(new Exception("MAX_DUPLICATE_SIZE"));
                }
                else
                {
                    var newPlayer = _argument.Pool.Se.Rent(info);
                    newPlayer.clip = info.AudioClip;
                    newPlayer.volume = info.Volume;
                    newPlayer.outputAudioMixerGroup = info.AudioMixerGroup;
                    // The delay is in seconds, so the default 0 starts the source at once.
                    newPlayer.PlayDelayed(delay);
                }

                return Disposable.Empty;
            });
        }

        public void Stop()
        {
            _argument.Pool.Se.ReturnAll();
        }

        void ReturnNoPlayingSource(AudioInfo key)
        {
            // Listから
            var nonPlayingSourceList = 
                _argument.Pool.Se.RentList(key).FindAll(source => source.isPlaying == false);
            
            nonPlayingSourceList.ForEach(source => { _argument.Pool.Se.Return(key, source); });
        }
    }
}
