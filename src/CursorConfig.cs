/*
 * Asset holding cursor settings: sprites with their offsets, a movement curve, movement and
 * slowdown speeds and accelerations, screen margins, a transition acceleration and a scale range.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Cursor Config", menuName = "Cursor Config", order = 0)]
public class CursorConfig : ScriptableObject
{
    [Serializable]
    public struct CursorSpriteInfo
    {
        public Sprite CursorSprite;
        public Vector2 CursorOffset;
    }

    [Space]
    public CursorSpriteInfo[] CursorSprites;

    public AnimationCurve MovementCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public float MovementSpeed = 10.0f;
    public float MovementAcceleration = 10.0f;
    public float SlowdownSpeed = 5.0f;
    public float SlowdownAcceleration = 10.0f;

    public int ScreenMargins = 50;
    public float TransitionAcceleration = 10.0f;
    public Vector2 MinMaxScale = new Vector2(1.0f, 1.2f);
}
