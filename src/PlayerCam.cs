using UnityEngine;

public class PlayerCam : MonoBehaviour
{
    public float rotationSpeed = 60f; // Vitesse de rotation en degrés par seconde
    public float maxAngle = 60f; // Limite de rotation à 60 degrés de chaque côté
    
    public Vector3[] teleportPosition;
    
    private float currentRotation = 0f;
    
    void Update()
    {
        // A and D rotate this object and W teleports it; the else chain means only one key is
        // handled per frame, with A first.
        float inputDirection = 0f;
        
        // Touche A = Gauche
        if (Input.GetKey(KeyCode.A))
        {
            inputDirection = -1f;
        }
        // Touche D = Droite
        else if (Input.GetKey(KeyCode.D))
        {
            inputDirection = 1f;
        }
        
        // Tp
        else if (Input.GetKey(KeyCode.W))
        {
            // Requires teleportPosition to hold at least one entry.
            transform.position = teleportPosition[0];
        }
        
        // Appliquer la rotation
        currentRotation += inputDirection * rotationSpeed * Time.deltaTime;
        
        // Limiter à ±60°
        currentRotation = Mathf.Clamp(currentRotation, -maxAngle, maxAngle);
        
        // Appliquer la rotation locale (autour de l'axe Y uniquement)
        transform.localRotation = Quaternion.Euler(0f, currentRotation, 0f);
    }
}
