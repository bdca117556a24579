using UnityEngine;

public class CleanAFMode : GalreBexceneInstance
{
    public override void Gamescene_Setuplevel(bool hardreset = false)
    {

    }

    public override void Gamescene_Score()
    {

    }
    public override void Gamescene_Update()
    {
        
    }
    public override void Gamescene_Die()
    {
       
    }

    public override void Gamescene_Unloadlevel()
    {
         
    }
}
