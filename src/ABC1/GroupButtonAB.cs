/*
 * A data-only component holding a group bet type and the names of its connected buttons.
 */
using UnityEngine;

namespace ABC1
{
    public class GroupButtonAB : MonoBehaviour
    {
        public enum GroupBetType { SINGLE, SMALL, PERFECT, BIG, SPADE, HEART, CLUB, DIAMOND, RED, BLACK, ANDAR, BAHAR }

        public string[] connectButtons;
        public GroupBetType _groupBetTypes;
    }
}
