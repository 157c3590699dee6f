using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes an object's position and rotation, then fades the shake out. Only one shake runs per
/// component at a time.
/// </summary>
public class ShakeObjects : MonoBehaviour
{
    private bool shaking;

    /// <summary>
    /// This function does what you think it does.
    /// In this component it will shake the specified object -- fading out the shake duration
    /// over the total duration.
    /// </summary>
    public void shakeGameObject(GameObject objectToShake, float shakeDuration, float decreasePoint, bool objectIs2D = false)
    {
        // A call made while a shake is running is ignored, not queued.
        if (shaking) { return; }
        shaking = true;
        StartCoroutine(shakeGameObjectCOR(objectToShake, shakeDuration, decreasePoint, objectIs2D));
    }

    IEnumerator shakeGameObjectCOR(GameObject objectToShake, float totalShakeDuration, float decreasePoint, bool objectIs2D = false)
    {
        // The flag is cleared here too, or later shakes would be blocked for good.
        if (decreasePoint >= totalShakeDuration)
        {
            Debug.LogError("decreasePoint must be less than totalShakeDuration...Exiting");
            shaking = false;
            yield break;
        }

        Transform objTransform = objectToShake.transform;

        // The start pose is restored at the end, so movement by other code during the shake is
        // overwritten.
        Vector3 defaultPos = objTransform.position;
        Quaternion defaultRot = objTransform.rotation;

        float counter = 0;
        while (counter < totalShakeDuration)
        {
            counter += Time.deltaTime;

            // Reset every frame, so the first phase always uses full strength: 0.01 units and ±2
            // degrees.
            float decreaseSpeed = 0.01f;
            float decreaseAngle = 2;

            if (objectIs2D == true)
            {
                Vector3 shake = defaultPos + Random.insideUnitSphere * decreaseSpeed;
                shake.z = defaultPos.z; // Keep the Z position the same, in case this is a 2D game
                objTransform.position = shake;
                objTransform.rotation = defaultRot * Quaternion.AngleAxis(Random.Range(-decreaseAngle, decreaseAngle), new Vector3(0, 0, 1));
            }
            else
            {
                objTransform.position = defaultPos + Random.insideUnitSphere * decreaseSpeed;
                objTransform.rotation = defaultRot * Quaternion.AngleAxis(Random.Range(-decreaseAngle, decreaseAngle), new Vector3(1, 1, 1));
            }

            yield return null;

            // After decreasePoint seconds the counter restarts and the shake fades over another
            // decreasePoint seconds, then ends. With total 1 and decreasePoint 0.4 it lasts about
            // 0.8 s.
            if (counter >= decreasePoint)
            {
                counter = 0;
                while (counter <= decreasePoint)
                {
                    counter += Time.deltaTime;
                    // On the last frame the ratio can exceed 1. Mathf.Lerp clamps it, so strength
                    // bottoms out at 0.
                    decreaseSpeed = Mathf.Lerp(0.01f, 0, counter / decreasePoint);
                    decreaseAngle = Mathf.Lerp(2, 0, counter / decreasePoint);

                    if (objectIs2D == true)
                    {
                        Vector3 shake = defaultPos + Random.insideUnitSphere * decreaseSpeed;
                        shake.z = defaultPos.z; // Keep the Z position the same, in case this is a 2D game
                        objTransform.position = shake;
                        objTransform.rotation = defaultRot * Quaternion.AngleAxis(Random.Range(-decreaseAngle, decreaseAngle), new Vector3(0, 0, 1));
                    }
                    else
                    {
                        objTransform.position = defaultPos + Random.insideUnitSphere * decreaseSpeed;
                        objTransform.rotation = defaultRot * Quaternion.AngleAxis(Random.Range(-decreaseAngle, decreaseAngle), new Vector3(1, 1, 1));
                    }

                    yield return null;
                }

                break;
            }
        }

        objTransform.position = defaultPos; // Make sure it returns to its original spot
        objTransform.rotation = defaultRot; // Make sure it returns to its original spot
        shaking = false;
    }
}
