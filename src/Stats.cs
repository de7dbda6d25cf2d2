/*
 * Serializable damage, defence and immunity values; power-ups and shields toggle the immunity
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class Stats
{
    public float physicalDamage;
    public float magicalDamage;

    public float armor;
    public float magicResistance;

    public bool magicImmune;
    public bool physicalImmune;
}
