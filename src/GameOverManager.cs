using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    
    bool lost;
    void Update()
    {
        // Checked every frame, so GameLoose(1) runs on each frame while y stays above 5.
        if (this.gameObject.transform.position.y > 5)
        {
            lost = true;
            if(lost){
                GameManager.Instance.GameLoose(1);
            lost =false;  
            } 
                
            
        }
    }
}
