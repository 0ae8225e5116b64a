/*
 * Shared constants grouped by purpose: fade durations, animator names, debuff ids, a layer name, a
 * resource path prefix, default item keys, a gacha type and a popup message key.
 */
using System;

public class Const {
    // 알파
    public const float FADE_TIME_SHORT = 0.07f;
    public const float FADE_TIME_LONG = 0.15f;
    public const float FADE_TIME_VERY_LONG = 0.5f;

    // 애니메이터
    public const string ANIM_IDLE = "Idle";
    public const string ANIM_SWIM = "Swim";

    public const string ANIM_RUN = "Run";
    /// <summary>
    /// ANIM_JUMP holds the string "UP" rather than "Jump", so the constant name and its value
    /// differ.
    /// </summary>
    public const string ANIM_JUMP = "UP";
    public const string ANIM_JUMP_DOUBLE = "Double";
    public const string ANIM_DOWN = "Down";
    public const string ANIM_ATTACK = "Attack";
    public const string ANIM_VICTORY = "Victory";
    public const string ANIM_JUMP_ATTACK = "Jumpattack";
    public const string ANIM_SKILL = "Skill";
    public const string ANIM_DEAD = "Dead";
    public const string ANIM_SLASH = "Slash";
    /// <summary>
    /// The skill animation names use lowercase snake case, unlike the capitalized names above, so
    /// keep each string exactly as it is written.
    /// </summary>
    public const string ANIM_SKILL_SPIN_BOMB = "skill_spin_bomb";
    public const string ANIM_SKILL_SPIN_BREAK = "skill_spin_break";
    public const string ANIM_SKILL_CHARGE_FIRE = "skill_charge_fire";
    public const string ANIM_SKILL_DASH_CRASH = "skill_dash_crash";
    public const string ANIM_SKILL_POWER_WAVE = "skill_power_wave";
    public const string ANIM_SKILL_THUNDER_DOWN = "skill_thunder_down";

    // 버프
    public const int DEBUFF_0 = 0;
    public const int DEBUFF_1 = 1;

    // Layer
    public const string LayerUI = "UI";

    // PATH
    public const string PATH_PET = "Pet/";

    /// <summary>
    /// 창고의 7, 8번에 기본 템으로 푼 키
    /// </summary>
    public const string BASE_WEAPON = "sw_0001";
    /// <summary>
    /// The keys differ in digit count: sw_0001 has four digits and am_001 has three, so neither can
    /// be built from the other's pattern.
    /// </summary>
    public const string BASE_AMMOR = "am_001";
    /// 가챠 타입
    public const int GACHA_TICKET_3 = 3;

    //StoreUIProduct에서 팝업에 보일 메시지임
    public const string ACTION_SELL = "popup_0010";
}
