/*
 * Holds a ParticleSystem field that is never assigned and does nothing at Start.
 */
using UnityEngine;

namespace TC1
{
    public class TCParticleSystem : MonoBehaviour
    {
        ParticleSystem ps = null;

        void Start()
        {

        }

    }
}
