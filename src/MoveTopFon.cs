using UnityEngine;

/// <summary>
/// Attaching this adds no behaviour; both Start and Update are empty.
/// </summary>
public class MoveTopFon : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
    }
}
