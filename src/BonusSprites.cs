/*
 * A serializable holder for a sprite array, set in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class BonusSprites
{
    public Sprite[] bonusSprites;
}
