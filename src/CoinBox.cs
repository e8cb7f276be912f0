/*
 * Damagable that is destroyed on its last hit without spawning its hidden item.
 */
using RensaVia.AudioManagement;
using UnityEngine;

public class CoinBox : Damagable
{
    public override void AutoDestroy()
    {
        Destroy(gameObject);
    }
}
