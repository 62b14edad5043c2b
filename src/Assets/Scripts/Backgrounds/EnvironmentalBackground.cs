/*
 * Scrolls a background material and drives particles and pooled pockets from how far a target
 * transform moves each frame. Awake caches the target position and this mesh's bounds and
 * subscribes StartTransition to the background-transition message. Update turns the frame's
 * movement delta into texture offsets, advances a crossfade keyed to the target's height, and
 * feeds a running mean of vertical movement to the particles. LateUpdate reuses the delta Update
 * stored to spawn, drift and release pockets.
 */
using System.Collections.Generic;
using UnityEngine;
using IXVELIX.ObjectPooling;

public class EnvironmentalBackground : MonoBehaviour
{
    [Header("General")]
    [SerializeField]
    private Transform targetTrasnform;

    [SerializeField]
    private float meanTime = 1.0f;
    /// <summary>
    /// Exponential running mean of the target's per-frame vertical movement, smoothed over about
    /// meanTime frames.
    /// </summary>
    private float runningMean;

    [SerializeField, Header("Background Particles")]
    private ParticleSystem backgroundParticles;
    [SerializeField]
    private float stretchFactor;
    [SerializeField]
    private float speedFactor;
    [SerializeField]
    private float activationThreshold;

    [SerializeField, Header("Background Material")]
    private Renderer   renderOffset;
    [SerializeField]
    private float      speed;
    [SerializeField]
    private Pixelator  pixelator;
    [SerializeField]
    private float      PixelationSpeedFactor;

    Vector3 previousPosition = Vector3.zero;
    /// <summary>
    /// World size of this mesh's bounds; x and y scale movement into texture space, and y also sets
    /// transition length and pocket spawn distance.
    /// </summary>
    Vector3 planeSize;
    /// <summary>
    /// Accumulated movement as a fraction of the plane; it only feeds the pixelation map offset.
    /// </summary>
    Vector3 planeOffset;
	/// <summary>
	/// Offset shared by both background textures, passed through Add2 once a component drops below
	/// -1.
	/// </summary>
	Vector2 offset = Vector2.zero;
    Vector3 delta = Vector3.zero;

    Texture2D newTexture;
    bool     transitioning;
    float    transitionFromY;
    float    transitionToY;

    // Pocket stuff
    public  float minPocketSize;
    public  float maxPocketSize;
    public  float pocketSpeedFactor;
    [Header("Pockets")]
    public  int   minPocketCount = 5;
    List<Transform> environmentalPockets = new List<Transform>();

    public void Awake()
    {
        previousPosition = targetTrasnform.position;
		planeSize 	     = GetComponent<MeshRenderer>().bounds.size;
        IXVELIX.Messages.MSGer.AddListener<MSGS.BACKGROUND_START_TRANSITION>(msg => StartTransition(msg.textureName));
    }

    /// <summary>
    /// Cancels any running transition and puts the texture straight into _Texture1 with the blend
    /// at 0; names already queued stay queued.
    /// </summary>
    public void SetBackgroundImmidiately(string newTextureName)
    {
        pixelator.enabled     = false;
        transitioning         = false;
        newTexture            = ReferenceGetter.GetReference<Texture2D>(newTextureName);
		renderOffset.material.SetTexture("_Texture1", newTexture);
		renderOffset.material.SetFloat("_Transition", 0);
    }

	/// <summary>
	/// Names requested during an active transition, started in arrival order as each one finishes.
	/// </summary>
	readonly Queue<string> transitionQueue = new Queue<string>();
    public void StartTransition(string newTextureName)
    {
	    if (transitioning)
	    {
			transitionQueue.Enqueue(newTextureName);
		    return;
	    }
        transitionFromY       = targetTrasnform.position.y;
        // The crossfade spans one plane height of travel upward from where the target is when it
        // starts.
        transitionToY         = targetTrasnform.position.y + planeSize.y;
        newTexture            = ReferenceGetter.GetReference<Texture2D>(newTextureName);
        renderOffset.material.SetTexture("_Texture2", newTexture);
        transitioning         = true;
        pixelator.enabled     = true;
    }

    public void Update()
    {
        // The work below, and the pocket work in LateUpdate, runs only while the target's
        // hasChanged flag is set.
        if (targetTrasnform.hasChanged)
        {
            delta = targetTrasnform.position - previousPosition;

            // Offset
            Vector3 deltaOffset = delta * speed;
            // With speed 1 and a plane 10 high, a 2-unit rise adds 0.2 here.
            deltaOffset.x       = deltaOffset.x / planeSize.x;
            deltaOffset.y       = deltaOffset.y / planeSize.y;
            planeOffset        += deltaOffset;
            previousPosition    = targetTrasnform.position;

            // for dusty following
			offset += (Vector2)delta * speed;

            if (offset.x < -1)
            {
                offset = offset.Add2(1);
            }
            if (offset.y < -1)
            {
                offset = offset.Add2(float.NaN, 1);
            }

            // Transition
            if (transitioning)
            {
                float span    = transitionToY - transitionFromY;
                float current = targetTrasnform.position.y - transitionFromY;
                // Fraction of the span climbed, scaled by PixelationSpeedFactor: with span 10 and
                // factor 2, a rise of 2.5 gives 0.5, and the transition ends after 5 units.
                current       = (current / span) * PixelationSpeedFactor;
                renderOffset.material.SetFloat("_Transition", Mathf.Clamp01(current));

                // The new texture becomes the base and the blend resets to 0, so the swap shows
                // the same image; then the next queued name starts from the current height.
                if (current >= 1)
                {
                    transitioning = false;
                    renderOffset.material.SetTexture("_Texture1", newTexture);
                    renderOffset.material.SetFloat("_Transition", 0);
                    pixelator.ClearSplatMap();
                    pixelator.enabled = false;
	                if (transitionQueue.Count > 0)
	                {
		                StartTransition(transitionQueue.Dequeue());
	                }
                }
            }

            renderOffset.material.SetTextureOffset("_Texture1", offset);
            renderOffset.material.SetTextureOffset("_Texture2", offset);

            renderOffset.material.SetTextureOffset("_PixelationMap", planeOffset.Where3(float.NaN, 0, float.NaN));


            // mean = mean·(1 - 1/meanTime) + delta.y/meanTime; with meanTime 4 and two rises of 2
            // it goes 0.5, then 0.875. meanTime must be nonzero.
            runningMean -= runningMean / meanTime;
            runningMean += delta.y / meanTime;
            // The particles show only on frames rising at least activationThreshold, while stretch
            // and velocity follow the smoothed mean.
            backgroundParticles.gameObject.SetActive(delta.y >= activationThreshold);
            Vector3 tempVector3 = backgroundParticles.transform.localScale;
            tempVector3.z = 1 + (runningMean * stretchFactor);
            backgroundParticles.transform.localScale = tempVector3;
            // Particle modules are structs that write through to their system, so setting y on
            // this copy takes effect.
            ParticleSystem.VelocityOverLifetimeModule umod = backgroundParticles.velocityOverLifetime;

            umod.y = runningMean * speedFactor;
        }
    }

    void LateUpdate()
    {
        if (targetTrasnform.hasChanged)
        {
            // At most one pocket spawns per frame until minPocketCount are alive.
            if (environmentalPockets.Count < minPocketCount)
            {
                Transform pocket = ObjectPoolHandler.Get<Transform>("EnvironmentPocket");

                float scale = Random.Range(minPocketSize, maxPocketSize);
                pocket.localScale = Vector3.one * scale;
                // Bigger pockets get a smaller value: with maxPocketSize 3, scale 3 gives 0 and
                // scale 1 gives 2; it goes to Where3 as the third component.
                float offset = (maxPocketSize - scale);
	            // Placed up to half the plane width either side of the target and one plane height
	            // from it.
	            pocket.position   = (targetTrasnform.position.Add3(Random.Range(-planeSize.x * 0.5f, planeSize.x * 0.5f), planeSize.y)).Where3(float.NaN, float.NaN, offset);
                // Set texture here.
                pocket.gameObject.SetActive(true);
                pocket.GetComponent<MeshRenderer>().material.SetTexture("_Texture1", ReferenceGetter.GetReferences<Texture2D>("UnAtlassedTextures/Pockets").Random());
                environmentalPockets.Add(pocket);
            }

            // Walking backwards lets entries be removed without skipping one; pockets drift by
            // pocketSpeedFactor times the delta and return to the pool once more than half a plane
            // height below the target.
            for (int i = environmentalPockets.Count - 1; i >= 0; --i)
            {
                environmentalPockets[i].position = environmentalPockets[i].position.Add3(pocketSpeedFactor * delta.x, pocketSpeedFactor * delta.y);
                var pos = environmentalPockets[i].position;
                if (pos.y < (targetTrasnform.position.y - planeSize.y * 0.5f))
                {
                    ObjectPoolHandler.Release(environmentalPockets[i].gameObject);
                    environmentalPockets.Remove(environmentalPockets[i]);
                }
            }
        }
    }
}
