/*
 * Calls the onClick callback if one is set, and then closes the please-click UI in every case.
 */
using UnityEngine;
using System;
using Leaf.Data;

namespace Leaf.UI
{
    public class PleaseClickUIController : MonoBehaviour
    {
        public Action onClick;

        public void OnClick()
        {
            if (onClick != null)
            {
                onClick();
            }
            UIService.ClosePleaseClick();
        }
    } 
}
