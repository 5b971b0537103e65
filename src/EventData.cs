/*
 * Base payload for EventManager events. RechargeEventData adds an identifier string.
 */
using UnityEngine;

public class EventData
{
}

public class RechargeEventData : EventData
{
    public string identifier;
}
