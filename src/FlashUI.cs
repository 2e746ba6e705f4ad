/*
 * Fades the "_Value" float of FlashImage's material from 1 to 0 over two seconds, then destroys
 * its own GameObject; OnDestroy cancels the tween so its callbacks stop with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashUI : MonoBehaviour {

    public Image FlashImage;

    void Start()
    {
        float duration = 2f;
        FlashImage.material.SetFloat("_Value", 1);

        LeanTween.value(gameObject, HandleUpdate, 1f, 0f, duration).setOnComplete(HandleOnComplete);
    }

    void HandleOnComplete()
    {
        Destroy(gameObject);
    }

    void HandleUpdate(float value)
    {
        FlashImage.material.SetFloat("_Value", value);
    }

    void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }
}
