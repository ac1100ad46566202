/*
 * PlayAnim scrolls the material's texture offset to (-1, 0) over five seconds, restarting
 * endlessly at constant speed; each call adds another tween.
 */
using UnityEngine;
using DG.Tweening;
public class LightAnimation : MonoBehaviour {
	public Material lightMaterial;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void PlayAnim()
	{
		lightMaterial.DOOffset(new Vector2(-1,0), 5).SetLoops(-1).SetEase(Ease.Linear);
	}
}
