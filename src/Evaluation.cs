using UnityEngine;

/// <summary>
/// The rating panel; GameControls shows its object on the 30th, 50th and 70th death.
/// </summary>
public class Evaluation : MonoBehaviour
{
}
