/*
 * Attaches this object to a city character for a limited time. SetCityParticle parents it at the
 * character's origin and sets the expiry to the current Time.time plus liveTime, and Update hides
 * and unparents it once that moment has passed. Until SetCityParticle runs, fTimeup stays at
 * float.MaxValue, so Update never stops it.
 */
using UnityEngine;

public class CityParticle : MonoBehaviour
{
    CCityCharacter Master;
    private GameObject cityParticle;

    private float fTimeup = float.MaxValue;

    void Start()
    {
    }
    
    public void SetCityParticle( ref CCityCharacter character , float liveTime , ushort ParticleID )
    {
        fTimeup = liveTime + Time.time;
        Master = character;
        this.gameObject.transform.parent = Master.gameObject.transform;
        this.gameObject.transform.localPosition = Vector3.zero;

        this.gameObject.SetActive( true );
    }

    void Update()
    {
        if ( fTimeup < Time.time )
        {
            Stop();
        }
    }

    void Stop()
    {
        this.gameObject.SetActive( false );
        this.gameObject.transform.parent = null;
    }
}
