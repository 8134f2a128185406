/*
 * Applies one start colour to a set of particle systems. The static helper first looks up the
 * colour for a piece prefab, then passes it to SetStartColor.
 */
using UnityEngine;

public class ParticleSystemColorOverride : MonoBehaviour 
{
    public ParticleSystem[] m_ParticleSystems;

    public void SetStartColor(Color startColor)
    {
        foreach (ParticleSystem ps in m_ParticleSystems)
        {
            // Null entries are skipped, so an empty array slot doesn't stop the rest.
            if(ps != null)
            {
                ps.startColor = startColor;
            }
        }
    }

    public static void TrySetColorForPiecePrefab(GameObject psObject, GameObject piecePrefab)
    {
        if (psObject != null)
        {
            ParticleSystemColorOverride psColorOverride = psObject.GetComponent<ParticleSystemColorOverride>();

            // Objects without this component are left unchanged.
            if (psColorOverride != null)
            {
                Color color = LevelSetPieceColors.GetColorForPiecePrefab(piecePrefab);

                psColorOverride.SetStartColor(color);
            }
        }

    }
}
