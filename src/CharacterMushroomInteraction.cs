using UnityEngine;

public class CharacterMushroomInteraction : CharacterBase
{
    // Variables

    public ParticleSystem dizzyParticle;
    ParticleSystem.EmissionModule dizzyParticleEmision;

    public int invertFlips;
    int leftInvertFlips;
    bool active;

    // Lify cycle

    public override void Awake()
    {
        base.Awake();

        // Subscribed in Awake so flip-end counting is live before any mushroom can be touched.
        Character.onFlipEnd.AddListener(OnCharacterFlipEnd);
    }

    private void Start()
    {
        // Spawn dizzy particle on the character model
        dizzyParticle = Instantiate(dizzyParticle, Character.PositionTransform);
        dizzyParticleEmision = dizzyParticle.emission;
        dizzyParticle.gameObject.SetActive(false);

        // Reset particle position
        dizzyParticle.transform.localPosition = new Vector3(0, 1, -1);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Check for character damagable on collision
        if (collider.CompareTag("Mushroom"))
        {
            Mushroom mushroom = collider.GetComponent<Mushroom>();

            if (mushroom != null)
            {
                // Smash the mushroom
                mushroom.Smash();
                
                // Set the number of flips to be inverted
                leftInvertFlips = invertFlips;
                // Touching another mushroom while active resets the count back to the full
                // invertFlips.
                Character.FlipInfo.InvertDirection = true;
                dizzyParticle.gameObject.SetActive(true);
                active = true;
            }
        }
    }

    void OnCharacterFlipEnd()
    {
        // Check if there is active effect
        if (!active) return;

        // Activate screen chagne effect
        if (leftInvertFlips == invertFlips)
            DizzyEffect.Instance.Enable();

        // Decrease left flips
        leftInvertFlips--;
        // Particle burst count tracks the flips left, e.g. invertFlips 3 shows bursts of 2, 1,
        // then 0.
        dizzyParticleEmision.SetBurst(0, new ParticleSystem.Burst(0, leftInvertFlips));

        // Check if there is not flips left
        if (leftInvertFlips <= 0)
        {
            // Restore screen and invert direction
            DizzyEffect.Instance.Disable();
            dizzyParticle.gameObject.SetActive(false);
            Character.FlipInfo.InvertDirection = false;
            active = false;
        }
    }
}
