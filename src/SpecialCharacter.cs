/*
 * Serializable holder for a prefab, a parent transform and an animator state name.
 */
using UnityEngine;

[System.Serializable]
public class SpecialCharacter
{
    public GameObject m_Prefab = null;
    public Transform m_Parent = null;
    public string m_AnimatorState;
}
