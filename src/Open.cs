using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu helper that shows and hides up to three panels each, and sets the selected level on
/// ScoreManager.
/// </summary>
public class Open : MonoBehaviour
{
    public GameObject panelToOpen;
    public GameObject panelToOpen1;
    public GameObject panelToOpen2;
    public GameObject panelToClose;
    public GameObject panelToClose1;
    public GameObject panelToClose2;

    // Method to toggle panels
    public void OpenPanels()
    {
        if (panelToOpen != null)
        {
            panelToOpen.SetActive(true);  // Open the first panel
        }

        if (panelToOpen1 != null)
        {
            panelToOpen1.SetActive(true); // Open the second panel
        }

        if (panelToOpen2 != null)
        {
            panelToOpen2.SetActive(true); // Open the third panel
        }

        if (panelToClose != null)
        {
            panelToClose.SetActive(false); // Close the first panel
        }

        if (panelToClose1 != null)
        {
            panelToClose1.SetActive(false); // Close the second panel
        }

        if (panelToClose2 != null)
        {
            panelToClose2.SetActive(false); // Close the third panel
        }
    }

        public void LevelCloseMiddle()
        {
            if (panelToOpen != null)
            {
                panelToOpen.SetActive(true);  // Open the first panel
            }

            if (panelToOpen1 != null)
            {
                panelToOpen1.SetActive(true); // Open the second panel
            }

            if (panelToOpen2 != null)
            {
                panelToOpen2.SetActive(true); // Open the third panel
            }

            if (panelToClose != null)
            {
                panelToClose.SetActive(false); // Close the first panel
            }

            if (panelToClose1 != null)
            {
                panelToClose1.SetActive(false); // Close the second panel
            }

            if (panelToClose2 != null)
            {
                panelToClose2.SetActive(false); // Close the third panel
            }

             // Leaving mid-level discards progress without saving the best result.
             ScoreManager.Instance.ResetCurrentProgress();
        }

        public void LevelCloseFinished()
      {
          if (panelToOpen != null){
            panelToOpen.SetActive(true);  
         }

            if (panelToOpen1 != null){
               panelToOpen1.SetActive(true); 
         }

        if (panelToOpen2 != null){
             panelToOpen2.SetActive(true); 
      }

        if (panelToClose != null){
             panelToClose.SetActive(false); 
      }

        if (panelToClose1 != null){
             panelToClose1.SetActive(false); 
         }

        if (panelToClose2 != null){
                panelToClose2.SetActive(false); 
         }

          // Save final score + percentage
           ScoreManager.Instance.SaveBestResult();
           // Then reset the current level’s progress
            ScoreManager.Instance.ResetCurrentProgress();

         }


    public void ChooseLevel1(){
        // Only the level number is stored here; these methods do not load a scene.
        ScoreManager.Instance.currentLevel = 1;
    }

    public void ChooseLevel2(){
        ScoreManager.Instance.currentLevel = 2;
    }

    public void ChooseLevel3(){
        ScoreManager.Instance.currentLevel = 3;
    }

    public void ChooseLevel4(){
        ScoreManager.Instance.currentLevel = 4;
    }

    public void ChooseLevel5(){
        ScoreManager.Instance.currentLevel = 5;
    }



}
