using UnityEngine;
using System.Collections;
 
 // animates a tiled texture (currently only supports _MainTex)
     
public class AnimateTiledTexture : MonoBehaviour {
 
 //anim columns/rows of _tex
 public int columns = 2;
 public int rows = 2;
 public float framesPerSecond = 10F;
 private int index = 0;
 
 
 	void Start () {
 
 //start coroutine and set initial scale of texture
  	 StartCoroutine(updateTiling());
	 // One frame is 1/columns by 1/rows of the texture. Example: a 2x2 sheet gives a scale of 0.5
	 // by 0.5.
	 Vector2 size = new Vector2 ( 1.0f / columns,1.0f / rows);
	 // Changes the shared material, so every object using it animates together and the change
	 // stays on the asset.
	 renderer.sharedMaterial.SetTextureScale ("_MainTex", size);
	}
 
 IEnumerator updateTiling(){
 while(true){
 
 //update the index
 index++;
 // Wraps after rows*columns frames. The first offset set is frame 1, not frame 0.
 if (index >= rows * columns) index = 0;
 
 //split into x and y index
 Vector2 offset = new Vector2 ((float)index / columns - (index / columns), //x index
 (float)(index / columns) / rows); //y index
 
   renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset); 
 
 //wait for next frame
 yield return new WaitForSeconds(1.0F / framesPerSecond);
   }
 }
}
