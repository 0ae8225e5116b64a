/*
 * Global static hooks and a counter. Each action starts as an empty lambda, so callers can invoke
 * it with no subscribers and without a null check.
 */
using System;

public class GameEvent
{
    public static System.Action OnGradeChanged = () => {};
    public static System.Action OnChangedCostume = () => { };
    public static System.Action OnChangedWeapon = () => { };

    //액션 스탑 카운트 (0이면 액션 계속하기)
    public static int stopAction = 0;

    private static Action _OnInsertInventory;
    private static Action _OnAfterGameWave;
    private static Action _OnFeverCombo;
}
