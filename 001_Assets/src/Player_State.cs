/*
 * Plain data holder for player state: nested enums plus public fields with no behaviour of its
 * own. Every enum starts with NONE = 0, so any field left without an initializer reads NONE.
 */
using UnityEngine;
 
public class Player_State : MonoBehaviour
{
    public enum PMM {
        NONE = 0,
        NORMAL,
        BLOCK,
        B2NORN2B
    };
    public enum BS {
        NONE = 0,
        DEFWAIT,
        HOLD
    };
    public enum W {
        NONE = 0,
        STAKE,
        FLAIL,
        FLAILTARGET
    };
    public enum TT {
        NONE = 0,
        IDLE,
        TARGET_PHYSICS,
        TARGET_MAGICBALL,
        TARGET_ENEMY,
        TARGET_RESOURCEDRAIN,
        ACTION_MOVEMAGICBALL,
        ACTION_FLAIL_USE
    };    
    public enum WS {
        NONE = 0,
        FIRE_STAKE,
        FIRE_FLAIL,
        FIRE_CHARGE,
        FIRE_BLOCKED,
        RELOAD_STAKE,
        RELOAD_END,
        USE_RES,
        AMMOUT_OUT,
        CHARGELEVEL_INC,
        CHARGEDSWORD,
        FIRE_SHOTGUN,
        SHOTGUN_OUT,
        NA
    };
    public enum SFM {
        NONE = 0,
        SHOOT,
        SPAWN,
        NOPHYS
    };
	
    public bool isDbgMsgsOn;
    /// <summary>
    /// Only the move mode (NORMAL) and stake fire mode (SHOOT) get explicit defaults.
    /// HideInInspector hides these fields in the Inspector but leaves them public and serialized.
    /// </summary>
    [HideInInspector] public PMM PLAYERMOVEMODE = PMM.NORMAL;
    [HideInInspector] public W WEAPON;
    [HideInInspector] public W LASTWEAPON;
    [HideInInspector] public W SWITCHTOW;
    [HideInInspector] public SFM STAKEFIREMODE =  SFM.SHOOT;
    [HideInInspector] public TT TARGET;
    public bool takeScreenShots;
    public TextMesh stext1;
    public TextMesh stext2;
    public TextMesh stamTex;
}
