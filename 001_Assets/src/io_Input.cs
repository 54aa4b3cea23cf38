/*
 * Sets player one's default keyboard and mouse bindings when the component wakes, then copies them
 * into a shared ten-slot array that other code reads by index. Every field is static, so the
 * bindings are shared by all instances, and each instance that wakes reassigns them.
 * resetControlsToDefault can later put the array back to the stored defaults, but only after Awake
 * has created it.
 */
using UnityEngine;

public class io_Input : MonoBehaviour
{

    // Default player controls
#region CONTROLS DEFAULT
    public static KeyCode P1_K_DEF_GUN;
    public static KeyCode P1_K_DEF_SWORD;
    public static KeyCode P1_K_DEF_JUMP;
    public static KeyCode P1_K_DEF_USE_ECTO1;
    public static KeyCode P1_K_DEF_USE_ECTO2;
    public static KeyCode P1_K_DEF_FORWARD;
    public static KeyCode P1_K_DEF_BACK;
    public static KeyCode P1_K_DEF_LEFT;
    public static KeyCode P1_K_DEF_RIGHT;
    public static KeyCode P1_K_DEF_TARGETLOCK;

    /// <summary>
    /// Unlike the keyboard set, this set has no BACK entry, so its nine fields don't line up
    /// one-to-one with the ten array slots.
    /// </summary>
    public static KeyCode P1_C_DEF_GUN;
    public static KeyCode P1_C_DEF_SWORD;
    public static KeyCode P1_C_DEF_JUMP;
    public static KeyCode P1_C_DEF_USE_ECTO1;
    public static KeyCode P1_C_DEF_USE_ECTO2;
    public static KeyCode P1_C_DEF_FORWARD;
    public static KeyCode P1_C_DEF_LEFT;
    public static KeyCode P1_C_DEF_RIGHT;
    public static KeyCode P1_C_DEF_TARGETLOCK;

    /// <summary>
    /// Slot order is 0 gun, 1 sword, 2 jump, 3 ecto1, 4 ecto2, 5 forward, 6 back, 7 left, 8 right,
    /// 9 target lock; the array stays null until Awake runs.
    /// </summary>
    public static KeyCode[] P1_CONTROLS;
    private void Awake()
    {
        // The array must exist before resetControlsToDefault writes into it, and a fresh array
        // discards any earlier rebinding.
        P1_CONTROLS = new KeyCode[10];
        P1_K_DEF_GUN = KeyCode.Mouse1;
        P1_K_DEF_SWORD = KeyCode.Mouse0;
        P1_K_DEF_JUMP = KeyCode.Space;
        P1_K_DEF_USE_ECTO1 = KeyCode.E;
        P1_K_DEF_USE_ECTO2 = KeyCode.F;
        P1_K_DEF_FORWARD = KeyCode.W;
        P1_K_DEF_BACK = KeyCode.S;
        P1_K_DEF_LEFT = KeyCode.A;
        P1_K_DEF_RIGHT = KeyCode.D;
        P1_K_DEF_TARGETLOCK = KeyCode.Mouse2;
        resetControlsToDefault();

    }
    /// <summary>
    /// Calling this before any Awake throws a NullReferenceException because P1_CONTROLS is still
    /// null; it overwrites all ten slots, so any custom bindings are lost.
    /// </summary>
    public static void resetControlsToDefault()
    {
        P1_CONTROLS[0] = P1_K_DEF_GUN;
        P1_CONTROLS[1] = P1_K_DEF_SWORD;
        P1_CONTROLS[2] = P1_K_DEF_JUMP;
        P1_CONTROLS[3] = P1_K_DEF_USE_ECTO1;
        P1_CONTROLS[4] = P1_K_DEF_USE_ECTO2;
        P1_CONTROLS[5] = P1_K_DEF_FORWARD;
        P1_CONTROLS[6] = P1_K_DEF_BACK;
        P1_CONTROLS[7] = P1_K_DEF_LEFT;
        P1_CONTROLS[8] = P1_K_DEF_RIGHT;
        P1_CONTROLS[9] = P1_K_DEF_TARGETLOCK;

    }
    #endregion

    #region CONTROLS DEFAULT
    public static KeyCode P2_K_DEF_GUN;
    public static KeyCode P2_K_DEF_SWORD;
    public static KeyCode P2_K_DEF_JUMP;
    public static KeyCode P2_K_DEF_USE_ECTO1;
    public static KeyCode P2_K_DEF_USE_ECTO2;
    public static KeyCode P2_K_DEF_FORWARD;
    public static KeyCode P2_K_DEF_BACK;
    public static KeyCode P2_K_DEF_LEFT;
    public static KeyCode P2_K_DEF_RIGHT;
    public static KeyCode P2_K_DEF_TARGETLOCK;

    public static KeyCode P2_C_DEF_GUN;
    public static KeyCode P2_C_DEF_SWORD;
    public static KeyCode P2_C_DEF_JUMP;
    public static KeyCode P2_C_DEF_USE_ECTO1;
    public static KeyCode P2_C_DEF_USE_ECTO2;
    public static KeyCode P2_C_DEF_FORWARD;
    public static KeyCode P2_C_DEF_LEFT;
    public static KeyCode P2_C_DEF_RIGHT;
    public static KeyCode P2_C_DEF_TARGETLOCK;
    #endregion

    public static KeyCode e;
    Event ep;

}
