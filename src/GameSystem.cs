/*
 * Marks a tappable body-system piece with its BodySystem value, maps values to localized titles,
 * and animates the piece onto a target. The piece rises toward a point just above the target,
 * shrinks into it, then reappears at its start position and grows back to full size. Awake
 * captures the start pose. Reset, which also runs on disable, restores that pose and clears
 * isAnimating, and the tween checks that flag after every frame so it can stop early.
 */
using UnityEngine;
using System.Collections;

public class GameSystem : MonoBehaviour {
    public enum BodySystem {
        None,
        Nervous,
        Lymphatic,
        URE,
        Integumentary,
        Muscular,
        CardioVascular,
        Skeletal,
        Respiratory,
        Digestive,
        Everything
    }

    public BodySystem system;

    public GameObject tweenTarget;

    Vector3 startPosition;
    Vector3 startScale;

    bool isAnimating;

    /// <summary>
    /// None, Everything and any unlisted value fall back to the human_body text; URE reads the
    /// reu_title key.
    /// </summary>
    public static string GetSystemName(BodySystem system) {
        switch (system) {
            case BodySystem.Nervous:
                return LanguageAssets.GetText("nervous_title");
            case BodySystem.Lymphatic:
                return LanguageAssets.GetText("lymphatic_title");
            case BodySystem.URE:
                return LanguageAssets.GetText("reu_title");
            case BodySystem.Integumentary:
			        return LanguageAssets.GetText("skin_title");
            case BodySystem.Muscular:
			        return LanguageAssets.GetText("muscular_title");
            case BodySystem.CardioVascular:
			        return LanguageAssets.GetText("cardio_title");
            case BodySystem.Skeletal:
                return LanguageAssets.GetText("skeletal_title");
            case BodySystem.Respiratory:
                return LanguageAssets.GetText("respiratory_title");
            case BodySystem.Digestive:
                return LanguageAssets.GetText("digestive_title");
			default:
				return LanguageAssets.GetText("human_body");
        }
    }

    // Use this for initialization
    void Awake () {
        startPosition = transform.localPosition;
        startScale = transform.localScale;
    }

    private void OnDisable() {
        Reset();
    }

    public void Reset() {
        transform.localPosition = startPosition;
        transform.localScale = startScale;

        isAnimating = false;
    }

    public IEnumerator TweenToTarget(GameObject enabledSystem = null) {
        isAnimating = true;

        // Reparenting keeps the world position. While the target briefly shares this object's
        // parent, its localPosition gives the end point in this object's own space; its parent is
        // then restored.
        Transform tweenParentOld = tweenTarget.transform.parent;
        tweenTarget.transform.parent = transform.parent;

        Vector3 endPosition = tweenTarget.transform.localPosition;
        
        tweenTarget.transform.parent = tweenParentOld;

        Vector3 midPosition = endPosition + Vector3.up * 0.2f;

        float tt = 1.0f;
        float t = 0;
        while (t < tt) {
            t += Time.deltaTime;
            // t²/tt² eases in: halfway through the 1 s rise, the piece has covered a quarter of
            // the path.
            transform.localPosition = Vector3.Lerp(startPosition, midPosition, t * t / tt / tt);
            yield return null;

            // Reset clears isAnimating, which ends the tween after the current frame.
            if (!isAnimating)
                yield break;
        }

        tt = 0.5f;
        t = 0;
        while (t < tt) {
            t += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(midPosition, endPosition, t * t / tt / tt);

            // Scale shrinks as (tt−t)²/tt²: a quarter of full size at t=0.25 s, and zero at the
            // end.
            transform.localScale = startScale * ((tt - t) * (tt - t) / tt / tt);

            yield return null;

            if (!isAnimating)
                yield break;
        }

        // Unity's object test skips a null or destroyed target.
        if (enabledSystem)
            enabledSystem.SetActive(true);

        transform.localPosition = startPosition;
        transform.localScale = Vector3.zero;

        tt = 0.5f;
        t = 0;
        while (t < tt) {
            t += Time.deltaTime;

            // Scale grows back as 1 − (tt−t)²/tt²: three quarters of full size at t=0.25 s.
            transform.localScale = startScale * (1 - ((tt - t) * (tt - t) / tt / tt));

            yield return null;

            if (!isAnimating)
                yield break;
        }

        isAnimating = false;
    }
}
