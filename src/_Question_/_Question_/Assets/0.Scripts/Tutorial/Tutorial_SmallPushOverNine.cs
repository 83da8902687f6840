/*
 * Declares a tutorial panel that takes all its behaviour from TutorialBasePanel unchanged.
 */
using Lean.Localization;
using Lean.Pool;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Tutorial_SmallPushOverNine : TutorialBasePanel
{
}
