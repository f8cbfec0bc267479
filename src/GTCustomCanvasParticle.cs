/*
 * Points the particle system at the Image, RawImage and CanvasGroup to tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class GTCustomCanvasParticle : MonoBehaviour
{
	[Header( "References" )]
	public Image image;
	public RawImage rawImage;
	public CanvasGroup canvasGroup;
}
