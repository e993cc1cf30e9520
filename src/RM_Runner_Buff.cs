/*
 * Timed item effects: a countdown that counts as active while above zero. Callbacks run when the
 * effect starts and when an Update tick takes it to zero or below. The battle-zone variant also
 * ends as soon as the stage is in a battle zone and the runner is not dead-rushing.
 */
using UnityEngine;

internal class ItemEffect
{
    public delegate void function();

    protected float leftActiveTime;

    public bool IsActive
    {
        get { return leftActiveTime > 0; }
    }

    public void Active(float effectTime, function func)
    {
        // While the effect is running, a new Active call is ignored and does not refresh the time.
        if (!IsActive)
        {
            leftActiveTime = effectTime;
            func();
        }
    }

    public void Active0(float effectTime)
    {
        leftActiveTime = effectTime;
    }

    public void Active1(float effectTime, function func)
    {
        leftActiveTime = effectTime;
        func();
    }

    public void Deactive()
    {
        // The value 0.01 keeps the effect active, so the next Update crosses zero and runs the
        // expiry callback; a deltaTime of 0.02 leaves -0.01.
        leftActiveTime = 0.01f;
    }

    public virtual void Update(float deltaTime, function func)
    {
        if (IsActive)
        {
            leftActiveTime -= deltaTime;
            if (!IsActive)
            {
                func();
            }
        }
    }

}

internal class ItemEffectBattleZoneProhibit : ItemEffect
{
    public override void Update(float deltaTime, function func)
    {
        if (IsActive)
        {
            RM_GameManager gameManager = RM_GameManager.instance;
            if (gameManager.stageManager.IsInBattleZone && !gameManager.runner.IsDeadRush)
            {
                leftActiveTime = 0;
                func();
            }
            else
            {
                base.Update(deltaTime, func);
            }
        }
    }
}
