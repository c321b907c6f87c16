/*
 * Shows a running count as badge text and switches which of three badge images is visible: each
 * enable method shows one image and hides the other two.
 */
using TMPro;
using UnityEngine;

public class PopUpNotification : MonoBehaviour
{
    [Header("Default image")]
    public GameObject defaultImage;
    public TextMeshProUGUI number;
    public int showingNumber;
    [Header("Completed image")]
    public GameObject completedImage;
    [Header("All completed image")]
    public GameObject allCompletedImage;

    public void SetNumber(int newNumber)
    {
        showingNumber = newNumber;
        // Concatenating with an empty string gives the integer's text, so 7 shows as "7".
        number.SetText(string.Empty + showingNumber);
    }

    public void UpdateNumber(int newNumber)
    {
        // Adds to the current count instead of replacing it, so 3 updated with 2 shows 5.
        showingNumber = showingNumber + newNumber;
        number.SetText(string.Empty + showingNumber);
    }

    public void EnableCompletedImage()
    {
        if(completedImage != null)
        {
            completedImage.SetActive(true);
            allCompletedImage.SetActive(false);
            defaultImage.SetActive(false);
        }   
    }
    
     public void EnableAllCompletedImage()
    {
        if(allCompletedImage != null)
        {
            allCompletedImage.SetActive(true);
            completedImage.SetActive(false);
            defaultImage.SetActive(false);
        }   
    }

    public void DisableAll()
    {
        // All three images are hidden only when completedImage is assigned.
        if(completedImage != null)
        {
            allCompletedImage.SetActive(false);
            completedImage.SetActive(false);
            defaultImage.SetActive(false);
        }   
    }

}
