/*
 * Exposes save and load progress signals. The internal ActiveRecordHooker holds four static
 * subjects that other code pushes Unit into. The public ActiveRecordEventHooker hands out only the
 * start subjects, as read-only, plus combined finish streams. Each finish stream fires once both
 * its start subject and its end subject have pushed since its last emission.
 */
using System;
using AlriLin.Event;
using UniRx;


namespace AlriLin.Hook
{
    public static class ActiveRecordEventHooker
    {
        public static IReadOnlySubjectProperty<Unit> SaveStart => ActiveRecordHooker.SaveStart;
        public static IReadOnlySubjectProperty<Unit> LoadStart => ActiveRecordHooker.LoadStart;

        /// <summary>
        /// Each read builds a new ZipLatest pipeline, and Publish().RefCount() shares work only
        /// among subscribers of that one returned observable. Example: SaveStart then SaveEnd emits
        /// once, and a second SaveEnd alone emits nothing until another SaveStart arrives.
        /// </summary>
        public static IObservable<Unit> SaveAllFinish => ActiveRecordHooker.SaveAllFinish;
        public static IObservable<Unit> LoadAllFinish => ActiveRecordHooker.LoadAllFinish;
    }
    
    /// <summary>
    /// 「SaveStart&SaveEnd」「LoadStart&LoadEnd」
    /// が実行されて始めて、外部プロジェクトへ送信するクラス
    /// </summary>
    internal static class ActiveRecordHooker
    {
        /// <summary>
        /// 保存開始
        /// </summary>
        public static SubjectProperty<Unit> SaveStart = new SubjectProperty<Unit>();
        /// <summary>
        /// 保存終了
        /// </summary>
        public static SubjectProperty<Unit> SaveEnd = new SubjectProperty<Unit>();
        /// <summary>
        /// ロード開始
        /// </summary>
        public static SubjectProperty<Unit> LoadStart = new SubjectProperty<Unit>();
        /// <summary>
        /// ロード終了
        /// </summary>
        public static SubjectProperty<Unit> LoadEnd = new SubjectProperty<Unit>();

        /// <summary>
        /// ActiveRecord、全ての保存が終了した
        /// </summary>
        public static IObservable<Unit> SaveAllFinish
            => new[]
                {
                    SaveStart.AsObservable,
                    SaveEnd.AsObservable
                }
                .ZipLatest()
                .Select(_ => Unit.Default)
                .Publish()
                .RefCount();

        /// <summary>
        /// ActiveRecord、全てのロードが終了した
        /// </summary>
        public static IObservable<Unit> LoadAllFinish
            => new[]
                {
                    LoadStart.AsObservable,
                    LoadEnd.AsObservable
                }
                .ZipLatest()
                .Select(_ => Unit.Default)
                .Publish()
                .RefCount();
    }
}
