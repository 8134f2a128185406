using UnityEngine;
//http://wiki.unity3d.com/index.php?title=Blob_Shadows

public class RunnerShadow : MonoBehaviour
{
    private Transform m_pMainShadow;
    private Transform m_pLeftFootShadow;
    private Transform m_pRightFootShadow;
    private Transform m_pRightFootBone;
    private Transform m_pLeftFootBone;
    private Transform m_pRootBone;
     
    public Vector3 m_fMainShadowOffset;
    public Vector3 m_fRightShadowOffset;
    public Vector3 m_fLeftShadowOffset;

    bool m_bIsReady;

    // Use this for initialization
    void Awake()
    {
    }

    void OnEnable()
    {
        EnableShadowsDelayed();
    }

    void EnableShadowsDelayed()
    {
        m_pMainShadow = transform.Find("MainShadow");
        m_pLeftFootShadow = transform.Find("LeftFootShadow");
        m_pRightFootShadow = transform.Find("RightFootShadow");

        Transform pCharacterTransform = transform.parent;

        m_pLeftFootBone = FindChild(pCharacterTransform, "L_foot");
        m_pRightFootBone = FindChild(pCharacterTransform, "R_foot");
        m_pRootBone = FindChild(pCharacterTransform, "root");

        // Offsets are measured once in the character's local space, from root and foot bones to
        // their shadows, so Update can rebuild them each frame.
        Vector3 tMainShadowLoc = pCharacterTransform.worldToLocalMatrix * m_pMainShadow.position;
        // Shadow offset referenced from root bone, having issues when they are on different frames
        Vector3 tRootLoc = pCharacterTransform.worldToLocalMatrix * m_pRootBone.position;

        Vector3 tLeftShadowLoc = pCharacterTransform.worldToLocalMatrix * m_pLeftFootShadow.position;
        Vector3 tLeftFootLoc = pCharacterTransform.worldToLocalMatrix * m_pLeftFootBone.position;

        Vector3 tRightShadowLoc = pCharacterTransform.worldToLocalMatrix * m_pRightFootShadow.position;
        Vector3 tRightFootLoc = pCharacterTransform.worldToLocalMatrix * m_pRightFootBone.position;

        m_fMainShadowOffset = tMainShadowLoc - tRootLoc;
        m_fRightShadowOffset = tRightShadowLoc - tRightFootLoc;
        m_fLeftShadowOffset = tLeftShadowLoc - tLeftFootLoc;

        m_bIsReady = true;
    }

    //Our characters are structured from export raw, so it's hard to make changes to the authored skeleton, this is why I use the names of the template
    //to fetch their respective version...
    static Transform FindChild(Transform pRoot, string sChildName)
    {
        // Depth-first search by exact name, returning the first match or null. A missing bone
        // makes setup throw.
        for (int i = 0; i < pRoot.transform.childCount; i++)
        {
            if (pRoot.GetChild(i).name == sChildName)
                return pRoot.GetChild(i);

            Transform pReturnVal = FindChild(pRoot.GetChild(i), sChildName);

            if (pReturnVal)
                return pReturnVal;
        }
        return null;
    }

    void OnDisable()
    {
        m_bIsReady = false;
        m_pMainShadow = null;
        m_pLeftFootShadow = null;
        m_pRightFootShadow = null;
        m_pLeftFootBone = null;
        m_pRightFootBone = null;
        m_pRootBone = null;
    }

    // This function updates the shadows' positions and heights
    void Update()
    {
        // Skipped until OnEnable has measured the offsets, and after disable clears the references.
        if (!m_bIsReady)
            return;

        // Update transform locations into character's local space, so movement of the parent object isn't reflected into the shadows
        Transform pCharacterTransform = transform.parent;
        //main shadows
        Vector3 tMainShadowLoc = pCharacterTransform.worldToLocalMatrix * m_pRootBone.position;
        Vector3 tLeftShadowLoc = pCharacterTransform.worldToLocalMatrix * m_pLeftFootBone.position;
        Vector3 tRightShadowLoc = pCharacterTransform.worldToLocalMatrix * m_pRightFootBone.position;
        // Only the height offset is reapplied. X and Z follow the bones directly.
        tMainShadowLoc.y += m_fMainShadowOffset.y;
        tLeftShadowLoc.y += m_fLeftShadowOffset.y;
        tRightShadowLoc.y += m_fRightShadowOffset.y;

        //move them back into world space, so casts work
        m_pMainShadow.position = pCharacterTransform.localToWorldMatrix * tMainShadowLoc;
        m_pLeftFootShadow.position = pCharacterTransform.localToWorldMatrix * tLeftShadowLoc;
        m_pRightFootShadow.position = pCharacterTransform.localToWorldMatrix * tRightShadowLoc;
    }
}
