using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlowTrigger : MonoBehaviour
{

    Shader shader1, shader2;
    float glowDecay;

    // Start is called before the first frame update
    void Start(){
            shader1 = Shader.Find("Standard");
            shader2 = Shader.Find("Custom/GlowEffect");
            glowDecay = 4;
    }

    // monsters hit by the particles revert, other objects glow for a while
    public void OnParticleCollision(GameObject other){

        if(other.CompareTag("Monster")){
            other.gameObject.SendMessage("Revert");
        }else if(other.gameObject.GetComponent<Renderer>() && !other.CompareTag("Monster")){
            // Reading material gives this renderer its own material copy, so only the hit object
            // changes shader.
            other.GetComponent<Renderer>().material.shader = shader2;
            // Each hit starts another timer, so an earlier hit's timer can end a later glow early.
            StartCoroutine(GlowDecay(other.gameObject));
        }
    }

    public IEnumerator GlowDecay(GameObject hitObject){

        yield return new WaitForSeconds(glowDecay);

        // The object may be destroyed during the wait.
        if(hitObject != null){
            hitObject.GetComponent<Renderer>().material.shader = shader1;
        }

    }
}
