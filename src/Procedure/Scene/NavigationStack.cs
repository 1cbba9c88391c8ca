/*
 * Interfaces that expose navigation: one gives navigation properties, and two scene-flow contracts
 * each supply a different navigation service.
 */
using UnityEngine;

namespace AlriLin.Procedure.Scene
{
    public interface IPropertyNavigationService
    {
        NavigationProperties NavigationProperties { get; }
    }

    public interface IPropertySceneFlow
    {
        IPropertyNavigationService PropertyNavigationService { get; }
    }

    public interface ISceneFlow
    {
        INavigationService NavigationService { get; }
    }
}
