using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A rather straightforward, though slightly unique particle system.
/// It's build for pooling, mobile devices and visual testing in scene view.
/// It's not meant for anything crazy while keeping the code simple to change if need be.
/// </summary>
[RequireComponent( typeof( Canvas ) )]
public class GTCanvasParticleSystem : MonoBehaviour
{
	[Buttons( new string[] { "► PLAY", "RunInEditor", "■ STOP", "StopInEditor" } )]
	public ButtonsContainer editorPlayback;

	[Buttons( true, new string[] { "Burst 20", "Burst20", "Burst 100", "Burst100", "Burst 1000", "Burst1000" } )]
	public ButtonsContainer burstButtons;

	[Unit( "s" )]
	public float duration = 1.0f;

	public bool startOnEnable = true;

	public bool clearOnDisable = true;

	[Header( "Objects" )]
	public RectTransform[] spawnableObjects;

	[Header( "Spawning" )]
	[Unit( "p/s" )]
	public float particlesPerSecond = 0;

	[Unit( "x" )]
	public int particleBurstCount = 0;

	public bool infiniteDuration = false;

	public bool loop = false;

	[Header( "Lifetime" )]
	[Unit( "s" )]
	public float lifetime = 1.0f;

	public float mutateLifetime = 0.0f;

	[Unit( "Max range" )]
	public float mutateStartSpeed = 0.0f;
	[Header( "Position" )]
	public float startSpeed = 1.0f;

	public Vector2 translationForce = Vector2.zero;
	public Vector2 mutateTranslationForce = Vector2.zero;
	public Vector2 translationDrag = Vector2.zero;

	[Header( "Rotation" )]
	public Vector3 startRotation = Vector3.zero;
	public Vector3 mutateStartRotation = Vector3.zero;

	public Vector3 rotationSpeed = Vector3.zero;
	public Vector3 mutateRotationSpeed = Vector3.zero;
	public Vector3 rotationForce = Vector3.zero;
	public Vector3 mutateRotationForce = Vector3.zero;
	public Vector3 rotationDrag = Vector3.zero;

	[Header( "Scale" )]
	public Vector2 startScale = Vector2.one;
	public Vector2 mutateStartScale = Vector2.zero;

	public bool scaleUniform = true;

	public AnimationCurve scaleXOverLifetime = null;
	public AnimationCurve scaleYOverLifetime = null;

	[Header( "Direction" )]
	public bool directionFromCenter = false;

	public bool randomDirection = false;

	[Unit( "Degrees (up = 0)" )]
	public float startDirection = 0.0f;

	[Range( 0.0f, 1.0f )]
	public float mutateStartDirection = 0.0f;

	public Color mutateColorFrom = Color.white;
	public Color mutateColorTo = Color.white;

	[Header( "Color" )]
	public Gradient colorOverLifetime = null;

	private int editorCoroutine;

	[Header( "Events" )]
	public SimpleEvent onStart = null;
	public SimpleEvent onFinished = null;

	private LinkedList<Particle> particles = new LinkedList<Particle>();
	private LinkedList<Particle> cleanup = new LinkedList<Particle>();
	private bool spawning = false;
	private bool coroutineStarted = false;
	private bool burstSpawned = false;
	private float runningTime = 0;
	private float particlesLeftover = 0;
	private double previousTime = 0;

	private void Burst20()
	{
		EditorBurstCall( 20 );
	}

	private void Burst100()
	{
		EditorBurstCall( 100 );
	}

	private void Burst1000()
	{
		EditorBurstCall( 1000 );
	}

	private void EditorBurstCall( int count )
	{
		if ( Application.isPlaying == false )
		{
			Clear();
			GTPool.removeAllPoolableChildren( this );

			spawning = false;
			coroutineStarted = true;

			Burst( count );

			editorCoroutine = GTEditorCoroutines.Run( runParticleSystem() );
		}
		else
		{
			Burst( count );
		}
	}

	private void RunInEditor()
	{
		if ( Application.isPlaying == false )
		{
			Clear();
			GTPool.removeAllPoolableChildren( this );

			spawning = true;
			coroutineStarted = true;

			editorCoroutine = GTEditorCoroutines.Run( runParticleSystem() );
		}
		else
		{
			StartSpawning();
		}
	}

	private void StopInEditor()
	{
		if ( Application.isPlaying == false )
		{
			GTEditorCoroutines.Stop( editorCoroutine );
			Clear();
			GTPool.removeAllPoolableChildren( this );
		}
		else
		{
			Clear();
		}
	}

	private void Awake()
	{
		Clear();
		GTPool.removeAllPoolableChildren( this );
	}

	public bool IsActive
	{
		get { return spawning; }
	}

	/// <summary>
	/// Starts this particle system, clearing any existing particles that may be there.
	/// </summary>
	public void StartSpawning()
	{
		RestartSystem();
		ContinueSpawning();
	}

	/// <summary>
	/// Bursts the spawning of particles.
	/// </summary>
	public void Burst( int particleBurstCount )
	{
		bool tempSpawning = spawning;
		spawning = true;

		SpawnBurst( particleBurstCount );

		spawning = tempSpawning;

		if ( coroutineStarted == false )
		{
			coroutineStarted = true;
			StartCoroutine( runParticleSystem() );
		}
	}

	/// <summary>
	/// Continues the system with the current settings.
	/// </summary>
	public void ContinueSpawning()
	{
		spawning = true;

		if ( coroutineStarted == false )
		{
			coroutineStarted = true;
			StartCoroutine( runParticleSystem() );
		}
	}

	/// <summary>
	/// Only stops the emission of particles, existing particles will stay alive.
	/// </summary>
	public void StopSpawning()
	{
		spawning = false;
	}

	/// <summary>
	/// Stops the system, removing any existing particles as well.
	/// </summary>
	public void Clear()
	{
		EnsureCurves();

		spawning = false;
		coroutineStarted = false;
		StopAllCoroutines();
		ClearParticles();
		RestartSystem();
	}

	private void OnDisable()
	{
		if ( clearOnDisable == true )
			Clear();
		else
			StopAllCoroutines();
	}

	private void OnEnable()
	{
		if ( coroutineStarted == true )
			StartCoroutine( runParticleSystem() );

		if ( startOnEnable == true )
			StartSpawning();
	}

	private void ClearParticles()
	{
		foreach ( Particle p in particles )
		{
			p.Disable();
			cleanup.AddLast( p );
		}

		particles.Clear();
	}

	private void RestartSystem()
	{
		runningTime = 0.0f;
		burstSpawned = false;
		particlesLeftover = 0.0f;
	}

	/// <summary>
	/// Ensures the curves to be set up, assigning a default curve lasting from 0 to 1 if the curve is empty.
	/// This is also called when using Clear().
	/// </summary>
	public void EnsureCurves()
	{
		if ( scaleXOverLifetime == null || scaleXOverLifetime.length == 0 )
			scaleXOverLifetime = AnimationCurve.Constant( 0, 1, 1 );

		if ( scaleYOverLifetime == null || scaleYOverLifetime.length == 0 )
			scaleYOverLifetime = AnimationCurve.Constant( 0, 1, 1 );
	}

	private class Particle
	{
		public GTCanvasParticleSystem parentSystem;

		public GameObject gameObject;
		public RectTransform transform;

		public Image image;
		public RawImage rawImage;
		public CanvasGroup canvasGroup;

		public float timeAlive = 0;

		public float lifetime;
		public Color baseColor;

		public Vector2 positionSpeed;
		public Vector2 translationForce;
		public Vector2 turbulence;

		public Vector3 rotationSpeed;
		public Vector3 rotationForce;

		public Vector3 baseScale;

		public void Tick( float deltaTime )
		{
			timeAlive += deltaTime;

			positionSpeed += translationForce * deltaTime;
			rotationSpeed += rotationForce * deltaTime;

			positionSpeed -= new Vector2( positionSpeed.x * Mathf.Clamp01( deltaTime * Mathf.Max( 0.000001f, parentSystem.translationDrag.x ) ), positionSpeed.y * Mathf.Clamp01( deltaTime * Mathf.Max( 0.000001f, parentSystem.translationDrag.y ) ) );
			rotationSpeed -= new Vector3( rotationSpeed.x * Mathf.Clamp01( deltaTime * Mathf.Max( 0.000001f, parentSystem.rotationDrag.x ) ), rotationSpeed.y * Mathf.Clamp01( deltaTime * Mathf.Max( 0.000001f, parentSystem.rotationDrag.y ) ), rotationSpeed.z * Mathf.Clamp01( deltaTime * Mathf.Max( 0.000001f, parentSystem.rotationDrag.z ) ) );

			float lifetimeFactor = lifetime > 0.0f ? Mathf.Clamp01( timeAlive / lifetime ) : 1.0f;

			transform.anchoredPosition += positionSpeed * deltaTime;

			transform.localEulerAngles += rotationSpeed * deltaTime;

			if ( parentSystem.scaleUniform == true )
			{
				transform.localScale = parentSystem.scaleXOverLifetime.Evaluate( lifetimeFactor ) * baseScale.x * Vector3.one;
			}
			else
			{
				transform.localScale = new Vector3( parentSystem.scaleXOverLifetime.Evaluate( lifetimeFactor ) * baseScale.x, parentSystem.scaleYOverLifetime.Evaluate( lifetimeFactor ) * baseScale.y, 1.0f );
			}

			Color color = parentSystem.colorOverLifetime.Evaluate( lifetimeFactor ) * baseColor;

			if ( image != null )
				image.color = color;

			if ( rawImage != null )
				rawImage.color = color;

			if ( canvasGroup != null )
				canvasGroup.alpha = color.a;
		}

		public bool ShouldBeRemoved()
		{
			return timeAlive >= lifetime;
		}

		public void PoolObject()
		{
			GTPool.removeCopy( gameObject );
		}

		public void Disable()
		{
			gameObject.SetActive( false );
		}
	}

	private IEnumerator runParticleSystem()
	{
		InitializeDeltaTime();

		if ( onStart != null )
			onStart.Invoke();

		while ( true )
		{
			if ( burstSpawned == false )
			{
				burstSpawned = true;
				SpawnBurst( particleBurstCount );
			}

			float deltaTime = GetDeltaTime();
			runningTime += deltaTime;

			if ( cleanup.Count > 0 )
				CleanupOldParticles();

			if ( infiniteDuration == false && runningTime > duration )
			{
				if ( loop == false )
				{
					runningTime = duration;
					spawning = false;
				}
				else
				{
					runningTime = 0;
					SpawnBurst( particleBurstCount );
				}
			}
			
			SpawnParticles( deltaTime );
			UpdateParticles( deltaTime );
			RemoveDeadParticles();

			if ( particles.Count == 0 && ( spawning == false || runningTime > duration ) )
			{
				Clear();

				if ( onFinished != null )
					onFinished.Invoke();

				break;
			}

			yield return null;
		}
	}

	private void CleanupOldParticles()
	{
		if ( gameObject.activeInHierarchy == false )
			return;

		foreach ( Particle p in cleanup )
		{
			p.PoolObject();
		}

		cleanup.Clear();
	}

	private void SpawnBurst( int count )
	{
		if ( spawning == false )
			return;

		for ( int i = 0 ; i < count ; i++ )
		{
			SpawnNewParticle();
		}
	}

	private void SpawnParticles( float deltaTime )
	{
		if ( spawning == false )
			return;

		float particles = particlesLeftover + ( particlesPerSecond * deltaTime );

		while ( particles >= 0.5f )
		{
			SpawnNewParticle();
			particles--;
		}

		particlesLeftover = particles;
	}

	private void SpawnNewParticle()
	{
		if ( spawnableObjects.Length == 0 )
			return;

		RectTransform rt = GTPool.placeCopy( spawnableObjects.GetRandom(), gameObject );
		rt.gameObject.SetActive( true );

		Rect rect = ( (RectTransform)transform ).rect;
		Vector2 position = new Vector2( UnityEngine.Random.Range( rect.xMin, rect.xMax ), UnityEngine.Random.Range( rect.yMin, rect.yMax ) );

		Vector3 startRotation = this.startRotation + new Vector3( UnityEngine.Random.Range( -mutateStartRotation.x, mutateStartRotation.x ), UnityEngine.Random.Range( -mutateStartRotation.y, mutateStartRotation.y ), UnityEngine.Random.Range( -mutateStartRotation.z, mutateStartRotation.z ) );
		Vector2 startScale = this.startScale + new Vector2( UnityEngine.Random.Range( -mutateStartScale.x, mutateStartScale.x ), UnityEngine.Random.Range( -mutateStartScale.y, mutateStartScale.y ) );
		if ( scaleUniform == true )
			startScale = Vector2.one * startScale.x;

		float startSpeed = this.startSpeed + UnityEngine.Random.Range( -mutateStartSpeed, mutateStartSpeed );
		Vector2 direction = Vector2.up;

		if ( directionFromCenter == true )
		{
			if ( position == Vector2.zero )
				direction = Quaternion.AngleAxis( UnityEngine.Random.value * 360.0f, Vector3.forward ) * Vector2.up;
			else
				direction = position.normalized;
		}

		if ( randomDirection == true )
			direction = Quaternion.AngleAxis( UnityEngine.Random.value * 360.0f, Vector3.forward ) * Vector2.up;

		direction = Quaternion.AngleAxis( this.startDirection + 180.0f * UnityEngine.Random.Range( -mutateStartDirection, mutateStartDirection ), Vector3.forward ) * direction;

		GTCustomCanvasParticle customParticle = rt.GetComponent<GTCustomCanvasParticle>();

		Particle particle = new Particle()
		{
			parentSystem = this,
			gameObject = rt.gameObject,
			transform = rt,

			image = (customParticle == null) ? rt.GetComponent<Image>() : customParticle.image,
			rawImage = (customParticle == null) ? rt.GetComponent<RawImage>() : customParticle.rawImage,
			canvasGroup = (customParticle == null) ? rt.GetComponent<CanvasGroup>() : customParticle.canvasGroup,

			timeAlive = 0,

			lifetime = lifetime + UnityEngine.Random.Range( -mutateLifetime, mutateLifetime ),
			baseColor = mutateColorFrom + ( mutateColorTo - mutateColorFrom ) * UnityEngine.Random.value,

			positionSpeed = direction * startSpeed,
			translationForce = this.translationForce + new Vector2( UnityEngine.Random.Range( -mutateTranslationForce.x, mutateTranslationForce.x ), UnityEngine.Random.Range( -mutateTranslationForce.y, mutateTranslationForce.y ) ),
			turbulence = UnityEngine.Random.insideUnitCircle,

			rotationSpeed = rotationSpeed + new Vector3( UnityEngine.Random.Range( -mutateRotationSpeed.x, mutateRotationSpeed.x ), UnityEngine.Random.Range( -mutateRotationSpeed.y, mutateRotationSpeed.y ), UnityEngine.Random.Range( -mutateRotationSpeed.z, mutateRotationSpeed.z ) ),
			rotationForce = this.rotationForce + new Vector3( UnityEngine.Random.Range( -mutateRotationForce.x, mutateRotationForce.x ), UnityEngine.Random.Range( -mutateRotationForce.y, mutateRotationForce.y ), UnityEngine.Random.Range( -mutateRotationForce.z, mutateRotationForce.z ) ),

			baseScale = startScale
		};

		particle.transform.anchoredPosition = position;
		particle.transform.localEulerAngles = startRotation;
		particle.transform.localScale = startScale;

		particles.AddLast( particle );
	}

	private void UpdateParticles( float deltaTime )
	{
		LinkedListNode<Particle> node = particles.First;

		while ( node != null )
		{
			node.Value.Tick( deltaTime );
			node = node.Next;
		}
	}

	private void RemoveDeadParticles()
	{
		LinkedListNode<Particle> node = particles.First;

		while ( node != null )
		{
			if ( node.Value.ShouldBeRemoved() == true )
			{
				LinkedListNode<Particle> tmp = node.Next;

				node.Value.PoolObject();
				particles.Remove( node );

				node = tmp;
			}
			else
				node = node.Next;
		}
	}

	private double GetTime()
	{
		if ( GTEditorCoroutines.IsRegularCoroutineAvailable == true )
			return Time.time;

#if UNITY_EDITOR
		return UnityEditor.EditorApplication.timeSinceStartup;
#else
		return 0.0;
#endif
	}

	private void InitializeDeltaTime()
	{
		previousTime = GetTime();
	}

	private float GetDeltaTime()
	{
		double time = GetTime();

		float deltaTime = (float)( time - previousTime );
		previousTime = time;

		return deltaTime;
	}
}
