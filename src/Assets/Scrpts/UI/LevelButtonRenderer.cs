/*
 * Forwards a level index from the static SelectButton hook to GameLevel.UpdateLevel. Awake
 * subscribes and OnDestroy unsubscribes, so each live instance forwards once.
 */
using System;
using Scrpts.Game_Level;
using UnityEngine;

namespace Scrpts.UI
{
    public class LevelButtonRenderer : MonoBehaviour
    {
        public static Action<int> SelectButton;

        private void Awake()
        {
            SelectButton += OnSelectButton;
        }

        private void OnDestroy()
        {
            SelectButton -= OnSelectButton;
        }

        private void OnSelectButton(int index)
        {
            GameLevel.UpdateLevel?.Invoke(index);
        }
    }
}
