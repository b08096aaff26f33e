/*
 * Eases a UI element toward a set scale while the pointer is over it and back to its starting
 * scale afterwards. Update lerps the current scale toward targetScale every frame, and the pointer
 * handlers only swap that target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Hover_Effect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Custom Scale Value")]
    public Vector3 scale_size;
    public float scale_speed;


    public Vector3 originalScale;
    public Vector3 targetScale;

    // Start is called before the first frame update
    void Start()
    {
        originalScale = transform.localScale;
        targetScale = originalScale;
    }

    void Update()
    {
        // Lerp clamps its factor to 1, so a high scale_speed or a long frame snaps straight to the
        // target.
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * scale_speed);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        targetScale = scale_size;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        targetScale = originalScale;
    }
}
