/*
 * Sets up a car's look from saved data for the vehicle at index, and lets callers change it live.
 * OnEnable finds the body, window and underglow materials and the rim variants under each wheel,
 * and applies the saved rim choice and colour at once. The saved body colour, window tint and
 * underglow are applied on the next Update. Set methods read SaveSystem values, while the Refresh
 * methods take the values as arguments. SetRandomBuild marks the car so the next Update gives it
 * random looks through those same Refresh methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleBuilder : MonoBehaviour {
    /// <summary>
    /// index is the key passed to every SaveSystem lookup, so it picks which owned vehicle's saved
    /// look and power this object shows.
    /// </summary>
    [Header("Vehicle Index")]
    public int index;

    /// <summary>
    /// Fetched in OnEnable before GetRims, which reads its Wheel_Z_Rotate array, so a CarController
    /// must sit on this same GameObject.
    /// </summary>
    private CarController CarController;
    private Transform body;

    /// <summary>
    /// Taken from the body renderer's materials array, which in Unity gives this renderer its own
    /// copies, so colour changes affect only this car.
    /// </summary>
    [HideInInspector]
    public Material materialBody;
    [HideInInspector]
    public Material materialWindows;
    [HideInInspector]
    public Material materialUnderglow;
    GameObject underglowObject;
    /// <summary>
    /// The four lists run in parallel: position n in each holds the same rim variant, and all loops
    /// walk them with one shared index bounded by rimsFL.Count.
    /// </summary>
    [HideInInspector]
    public List<Transform> rimsFL;
    [HideInInspector]
    public List<Transform> rimsFR;
    [HideInInspector]
    public List<Transform> rimsRL;
    [HideInInspector]
    public List<Transform> rimsRR;

    private int i;
    /// <summary>
    /// Set in OnEnable so saved body, window and underglow values are applied once, on the first
    /// Update after enabling.
    /// </summary>
    private bool canUpdate;

    /// <summary>
    /// GetRims needs CarController, so the component lookup must come first.
    /// </summary>
    private void OnEnable() {
        CarController = transform.GetComponent<CarController>();
        GetBodyWindowsGlowMaterial();
        GetRims();
        canUpdate = true;
    }

    bool makeRandom;
    private void Update() {
        if(canUpdate) {
            canUpdate = false;
            SetBodyColor();
            SetWindows();
            SetUnderglow();
        }

        if(makeRandom) {
            makeRandom = false;
            RandomBuild();
        }
    }

    /// <summary>
    /// The last direct child whose lowercase name contains "body" decides body, through its own
    /// child named "body". If none is found, all three materials stay null. Material names are
    /// matched case-sensitively by substring.
    /// </summary>
    private void GetBodyWindowsGlowMaterial() {
        foreach (Transform child in transform) {
            if (child.name.ToLower().Contains("body")) {
                body = child.Find("body");
            }
        }

        if (body != null) {
            foreach (Material mat in body.GetComponent<MeshRenderer>().materials) {
                if (mat.name.Contains("bodycolor")) {
                    materialBody = mat;
                } else if (mat.name.Contains("windows")) {
                    materialWindows = mat;
                }
            }

            // The underglow must be a child of body, and only its first material is used.
            underglowObject = body.Find("underglow").gameObject;
            materialUnderglow = underglowObject.GetComponent<MeshRenderer>().materials[0];
        }
    }

    private void GetRims() {
        rimsFL = new List<Transform>();
        rimsFR = new List<Transform>();
        rimsRL = new List<Transform>();
        rimsRR = new List<Transform>();

        // Wheel_Z_Rotate slots map as 1 to front-left, 0 to front-right, 3 to rear-left and 2 to
        // rear-right.
        Transform wheelsFL = CarController.Wheel_Z_Rotate[1].transform;
        Transform wheelsFR = CarController.Wheel_Z_Rotate[0].transform;
        Transform wheelsRL = CarController.Wheel_Z_Rotate[3].transform;
        Transform wheelsRR = CarController.Wheel_Z_Rotate[2].transform;

        Transform rimthings;
        // For each wheel, every child whose lowercase name contains "rim" and has a child named
        // "rims" adds all of that child's children in hierarchy order.
        foreach (Transform child in wheelsFL) {
            if (child.name.ToLower().Contains("rim")) {
                rimthings = null;
                rimthings = child.Find("rims");
                if (rimthings != null) {
                    foreach (Transform child2 in rimthings) {
                        rimsFL.Add(child2);
                    }
                }
            }
        }
        
        foreach (Transform child in wheelsFR) {
            if (child.name.ToLower().Contains("rim")) {
                rimthings = null;
                rimthings = child.Find("rims");
                if (rimthings != null) {
                    foreach (Transform child2 in rimthings) {
                        rimsFR.Add(child2);
                    }
                }
            }
        }
        
        foreach (Transform child in wheelsRL) {
            if (child.name.ToLower().Contains("rim")) {
                rimthings = null;
                rimthings = child.Find("rims");
                if (rimthings != null) {
                    foreach (Transform child2 in rimthings) {
                        rimsRL.Add(child2);
                    }
                }
            }
        }
        
        foreach (Transform child in wheelsRR) {
            if (child.name.ToLower().Contains("rim")) {
                rimthings = null;
                rimthings = child.Find("rims");
                if (rimthings != null) {
                    foreach (Transform child2 in rimthings) {
                        rimsRR.Add(child2);
                    }
                }
            }
        }

        // Rims are applied here from saved data right after collection, unlike the body, which
        // waits for Update.
        SetRims();
        SetRimsColor();
    }

    private void SetBodyColor() {
        materialBody.SetColor("_DiffuseColor", Helper.StringToColor(SaveSystem.OwnedVehicleGetBodyColor(index)));
    }

    public void RefreshBodyColor(Color color) {
        materialBody.SetColor("_DiffuseColor", color);
    }

    private void SetRims() {
        // Only the variant at the saved index is shown. With four variants and rims = 2, slot 2
        // turns on and slots 0, 1 and 3 turn off. An index outside 0..Count-1 hides every variant.
        int rims = SaveSystem.OwnedVehicleGetCustomization(index, "Rims");

        for (i = 0; i < rimsFL.Count; i++) {
            if (i == rims) {
                rimsFL[i].gameObject.SetActive(true);
                rimsFR[i].gameObject.SetActive(true);
                rimsRL[i].gameObject.SetActive(true);
                rimsRR[i].gameObject.SetActive(true);
            } else {
                rimsFL[i].gameObject.SetActive(false);
                rimsFR[i].gameObject.SetActive(false);
                rimsRL[i].gameObject.SetActive(false);
                rimsRR[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshRims(int rims) {
        for (i = 0; i < rimsFL.Count; i++) {
            if (i == rims) {
                rimsFL[i].gameObject.SetActive(true);
                rimsFR[i].gameObject.SetActive(true);
                rimsRL[i].gameObject.SetActive(true);
                rimsRR[i].gameObject.SetActive(true);
            } else {
                rimsFL[i].gameObject.SetActive(false);
                rimsFR[i].gameObject.SetActive(false);
                rimsRL[i].gameObject.SetActive(false);
                rimsRR[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetRimsColor() {
        int rims = SaveSystem.OwnedVehicleGetCustomization(index, "Rims");
        // The colour saved for the chosen rim index goes to that variant's first material only.
        // Other variants keep their colours.
        Color color = Helper.StringToColor(SaveSystem.OwnedVehicleGetModPartColor(index, "Rims", rims));

        for (i = 0; i < rimsFL.Count; i++) {
            if (i == rims) {
                rimsFL[i].GetComponent<MeshRenderer>().materials[0].color = color;
                rimsFR[i].GetComponent<MeshRenderer>().materials[0].color = color;
                rimsRL[i].GetComponent<MeshRenderer>().materials[0].color = color;
                rimsRR[i].GetComponent<MeshRenderer>().materials[0].color = color;
            }
        }
    }

    public void RefreshRimsColor(int rims, string colorS) {
        Color color = Helper.StringToColor(colorS);

        for (i = 0; i < rimsFL.Count; i++) {
            if (i == rims) {
                rimsFL[i].GetComponent<MeshRenderer>().materials[0].color = color;
                rimsFR[i].GetComponent<MeshRenderer>().materials[0].color = color;
                rimsRL[i].GetComponent<MeshRenderer>().materials[0].color = color;
                rimsRR[i].GetComponent<MeshRenderer>().materials[0].color = color;
            }
        }
    }

    /// <summary>
    /// The saved tint goes to the shader's _Transparency. It is skipped when no windows material
    /// was found.
    /// </summary>
    private void SetWindows() {
        float transparency = SaveSystem.OwnedVehicleGetWindowsTint(index);

        if (materialWindows != null) {
            materialWindows.SetFloat("_Transparency", transparency);
        }
    }

    public void RefreshWindows(float transparency) {
        if (materialWindows != null) {
            materialWindows.SetFloat("_Transparency", transparency);
        }
    }

    /// <summary>
    /// The glow colour comes from a saved string, while visibility comes from a separate saved
    /// flag.
    /// </summary>
    private void SetUnderglow() {
        if (materialUnderglow != null) {
            materialUnderglow.SetColor("_EmisColor", Helper.StringToColor(SaveSystem.OwnedVehicleGetCustomizationString(index, "Underglow")));
        }

        if (SaveSystem.IsUnderglowVisible(index)) {
            underglowObject.SetActive(true);
        } else {
            underglowObject.SetActive(false);
        }
    }

    public void RefreshUnderglow(Color color) {
        if (materialUnderglow != null) {
            materialUnderglow.SetColor("_EmisColor", color);
        }

        if (SaveSystem.IsUnderglowVisible(index)) {
            underglowObject.SetActive(true);
        } else {
            underglowObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only toggles visibility from the saved flag and leaves the colour unchanged.
    /// </summary>
    public void RefreshUnderglow() {
        if (SaveSystem.IsUnderglowVisible(index)) {
            underglowObject.SetActive(true);
        } else {
            underglowObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs only when CarAI is disabled, and needs a CarAI component. A saved power of 0 is
    /// replaced with 3.5 and written back before it becomes MaxSpeed.
    /// </summary>
    public void SetPower() {
        if (!GetComponent<CarAI>().enabled) {
            if (SaveSystem.GetPower(index) == 0) {
                SaveSystem.SetPower(index, 3.5f);
            }
            CarController.MaxSpeed = SaveSystem.GetPower(index);
        }
    }

    /// <summary>
    /// Deferred to Update, like the saved-look pass.
    /// </summary>
    public void SetRandomBuild() {
        makeRandom = true;
    }
    /// <summary>
    /// Changes only the visuals: nothing here writes to SaveSystem, so the saved look is untouched.
    /// </summary>
    private void RandomBuild() {
        Debug.Log("Build random car index: " + index);
        // Hue is anywhere in 0..1, saturation is fixed at 1 and value falls in 0.5..1, which gives
        // bright, fully saturated colours.
        RefreshBodyColor(Random.ColorHSV(0, 1, 1, 1, 0.5f, 1));
        
        // The integer Random.Range excludes its upper bound, giving 0..Count-1. With no rims it
        // returns 0, and RefreshRims then loops over nothing.
        int rims = Random.Range(0, rimsFL.Count);
        RefreshRims(rims);
        // The colour goes through ColorToString because RefreshRimsColor takes a string and parses
        // it back.
        RefreshRimsColor(rims, Helper.ColorToString(Random.ColorHSV(0, 1, 1, 1, 0.5f, 1), false));
        RefreshWindows(Random.Range(0.1f, 0.9f));

        // roll falls in 0..99, so the glow is shown for 51..99, a 49 in 100 chance.
        int roll = Random.Range(0, 100);
        if(roll>50) {
            underglowObject.SetActive(true);
        } else {
            underglowObject.SetActive(false);
        }
        if (materialUnderglow != null) {
            materialUnderglow.SetColor("_EmisColor", Random.ColorHSV(0, 1, 1, 1, 0.5f, 1));
        }
    }
}
