/*
 * An asset, creatable from the editor's Create menu, that holds four colour lists and returns one
 * colour per car id, with ten ids to each list.
 */
using System.Collections.Generic;
using UnityEngine;
using Telretor.Shaders;
using Telretor.Application.Entities;

namespace Telretor.Application.Settings
{
    [CreateAssetMenu(menuName = "Telretor/Application/TrialColorSettings")]
    public class TrialColorSettings: ScriptableObject
    {
        [Header("1-10级车胎痕迹")]
        public List<Color> colorList1 = new List<Color>();
        [Header("11-20级车胎痕迹")]
        public List<Color> colorList2 = new List<Color>();
        [Header("21-30级车胎痕迹")]
        public List<Color> colorList3 = new List<Color>();
        [Header("31-40级车胎痕迹")]
        public List<Color> colorList4 = new List<Color>();


        /// <summary>
        /// Ids start at 1: carId 23 gives rank 22 / 10 = 2 and index 2, so colorList3[2]. Ids above
        /// 40 fall through to black. Each list needs ten entries, and carId 0 gives index -1 and
        /// throws.
        /// </summary>
        public Color GetTrialColor(int carId)
        {
            var defaultColor = Color.black;
            var rank = (carId - 1) / 10;
            var index = (carId - 1) % 10;
            switch (rank)
            {
                case 0:
                    defaultColor = this.colorList1[index];
                    break;
                case 1:
                    defaultColor = this.colorList2[index];
                    break;
                case 2:
                    defaultColor = this.colorList3[index];
                    break;
                case 3:
                    defaultColor = this.colorList4[index];
                    break;
            }

            return defaultColor;
        }
    }
}
