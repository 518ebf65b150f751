/*
 * Draws a mana bar whose fill level moves toward a target a small step per frame. InitEnergy jumps
 * straight to a level, while SetEnergy sets a target and turns Update on. Update steps toward the
 * target and turns itself off on arrival; Start disables it at first.
 */
using UnityEngine;

public class ManaBarControl : MonoBehaviour
{
    //Components
    public RectTransform maskRect;
    public RectTransform waveRect;
    public RectTransform imgRect;
    private Animation selfAnim;

    //Properties
    private float energy;
    private float targetEnergy;

    // Use this for initialization
    void Start()
    {
        selfAnim = GetComponent<Animation>();
        this.enabled = false;
    }

    public void InitEnergy(float energy)
    {
        this.energy = energy;
        targetEnergy = energy;
        UpdateEnergy();
    }

    public void UpdateEnergy()
    {
        Vector2 maskTop = new Vector2(-20.0f, -450.0f);
        Vector2 imgTop = new Vector2(55.0f, 55.0f);

        float maxHeight = 110.0f;      //height of img minus wave img

        //0-110
        float energyHeight = energy * maxHeight;

        // Energy is a fraction from 0 to 1. At 0.5 the height is 55, so the image sits at y 0, the
        // mask at y -395 and the wave at y -340, with image and mask moving in opposite
        // directions.
        Vector2 imgPos = imgTop;
        imgPos.y -= energyHeight;

        Vector2 maskPos = maskTop;
        maskPos.y += energyHeight;

        Vector2 wavePos = maskPos;
        wavePos.y += maxHeight / 2.0f;

        waveRect.anchoredPosition = wavePos;
        maskRect.anchoredPosition = maskPos;
        imgRect.anchoredPosition = imgPos;
    }

    public void ShineManaBar()
    {
        selfAnim.Play("ToolUnlocked");
    }

    public void SetEnergy(float energy)
    {
        //rounding 3 dec (0.21)
        float newEnergy = energy;
        // Rounds to three decimals so Update can stop on an exact match: 0.21049 becomes 210.49,
        // then 210, then 0.21.
        newEnergy *= 1000.0f;
        newEnergy = Mathf.Round(newEnergy);
        newEnergy /= 1000.0f;

        targetEnergy = newEnergy;
        this.enabled = true;
    }

    private void Update()
    {
        float speed = 0.002f;

        // Rises 0.002 per frame but falls three times faster, at 0.006; going from 0.3 down to a
        // target of 0.21 takes 15 frames.
        if (energy > targetEnergy)
        {
            speed *= -3.0f;
        }
        if (energy == targetEnergy)
        {
            speed *= 0.0f;
        }

        float nextEnergy = energy + speed;

        //rounding 3dec (0.210 0.211 -> 0.21)
        nextEnergy *= 1000.0f;
        nextEnergy = Mathf.Round(nextEnergy);
        nextEnergy /= 1000.0f;

        // Stops on the target, or where the next step would pass it.
        if (speed >= 0 ? nextEnergy >= targetEnergy : nextEnergy <= targetEnergy)
        {
            energy = targetEnergy;
            UpdateEnergy();
            this.enabled = false;
        }
        else
        {
            energy += speed;
            UpdateEnergy();
        }
    }

}
