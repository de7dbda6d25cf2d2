/*
 * At start, finds the object tagged Player and sets it as the Cinemachine virtual camera's follow
 * target.
 */
using Cinemachine;
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    Transform target;

    CinemachineVirtualCamera cm;

    void Start()
    {
        cm = GetComponent<CinemachineVirtualCamera>();

        if (target == null)
        {
            target = GameObject.FindWithTag("Player").transform;
        }
        else
        {
            Debug.Log("There's no player obj here!");
        }

        cm.m_Follow = target;
    }

}
