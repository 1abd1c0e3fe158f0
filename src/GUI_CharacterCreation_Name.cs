using UnityEngine;
 
/// <summary>
/// Sets the hero's name from an NGUI input field.
/// </summary>
public class GUI_CharacterCreation_Name : MonoBehaviour {
    // index d'identification du personnage concerné 
    public int characterIndex;
 
    UIInput textInput;
 
    /// <summary>
    /// The name is stored only on submit. Text typed but never submitted does not reach the
    /// character.
    /// </summary>
    private void OnSubmit() {
        Party.instance.Characters[characterIndex].caption = textInput.text;
    }
 
    private void OnChange() {
        Debug.Log("CHANGE");
    }
 
    // Use this for initialization
    void Start () {
        // The UIInput is expected on this same GameObject.
        textInput = gameObject.GetComponent<UIInput>();
    }
}
