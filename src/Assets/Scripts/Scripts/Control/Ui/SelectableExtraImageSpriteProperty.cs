/*
 * Swaps an Image's sprite to follow a SelectableExtension's state. Awake keeps the starting sprite
 * as the normal one, and Start registers OnTransition so each state code picks the normal, hover,
 * click or disable sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableExtraImageSpriteProperty : MonoBehaviour
{
    private const int StateNormal = 0;
    private const int StateHighlighted = 1;
    private const int StatePressed = 2;
    private const int StateSelected = 3;
    private const int StateDisabled = 4;

    public SelectableExtension selectableExtension;
    public Image image;
    private Sprite normal;
    public Sprite hover;
    public Sprite click;
    public Sprite disable;

    private void Awake()
    {
        normal = image.sprite;
    }

    private void Start()
    {
        // No extension means no registration, so the sprite stays as set in the scene.
        if (selectableExtension == null)
        {
            return;
        }
        selectableExtension.AddTransition(OnTransition);

    }

    private void OnTransition(int arg)
    {
        switch (arg)
        {
            case StateNormal:
                image.sprite = normal;
                break;
            
            case StateHighlighted:
                image.sprite = hover;
                break;
            
            case StatePressed:
                image.sprite = click;
                break;
            
            // Highlighted and selected both show the hover sprite.
            case StateSelected:
                image.sprite = hover;
                break;

            case StateDisabled:
                image.sprite = disable;
                break;
        }
    }
}
