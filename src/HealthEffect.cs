/*
 * Fades this object's GUITexture up to a percentage opacity and back to hidden. FadeTo raises
 * alpha, holds it for 0.15 seconds, then starts Fadeout. FadeAt raises alpha and sets nofadeout,
 * which stops a running Fadeout and keeps the texture shown until setnfo clears the flag.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class HealthEffect : MonoBehaviour {
private bool onein;
private bool oneout;
private bool nofadeout;

public IEnumerator FadeTo(float i) {
if(!onein) {
onein = true;
guiTexture.enabled = true;
// Alpha climbs 1.2 per second, so i = 60 (alpha 0.6) is reached in about half a second; the last
// step can overshoot, hence the exact set below.
while(guiTexture.color.a < i/100) {
Color c = guiTexture.color;
c.a = guiTexture.color.a+1.2f*Time.deltaTime;
guiTexture.color = c;
yield return null;
}
Color k = guiTexture.color;
k.a = i/100;
guiTexture.color = k;
yield return new WaitForSeconds(0.15f);
StartCoroutine(Fadeout());
}
onein = false;
}

public IEnumerator FadeAt(float i) {
nofadeout = true;
guiTexture.enabled = true;
while(guiTexture.color.a < i/100) {
Color c = guiTexture.color;
c.a = guiTexture.color.a+1.2f*Time.deltaTime;
guiTexture.color = c;
yield return null;
}
Color k = guiTexture.color;
k.a = i/100;
guiTexture.color = k;
}

public void setnfo() {
nofadeout = false;
}

public IEnumerator Fadeout() {
if(!oneout) {
oneout = true;
while(guiTexture.color.a > 0 && !nofadeout) {
Color c = guiTexture.color;
c.a = guiTexture.color.a-1*Time.deltaTime;
guiTexture.color = c;
yield return null;
}
if (!nofadeout) {
Color k = guiTexture.color;
k.a = 0;
guiTexture.color = k;
guiTexture.enabled = false;
}
}
oneout = false;
}

}
