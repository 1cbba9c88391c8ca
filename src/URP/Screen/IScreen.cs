/*
 * Screen contract: a StackHandle, a Stack or Free type, and observable close and forced-close
 * operations emitting Unit.
 */
using AlriLin.URP.Ui;
using System;
using UniRx;

namespace AlriLin.URP.Screen
{
    public enum ScreenType
    {
        Stack,
        Free,
    }

    public interface IScreen
    {
        StackHandle Handle { get; }
        ScreenType Type { get; }

        IObservable<Unit> CloseAsObservable();

        IObservable<Unit> ForceCloseAsObservable();
    }
}
