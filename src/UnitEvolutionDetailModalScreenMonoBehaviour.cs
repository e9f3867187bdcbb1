using UnityEngine;


//ユニット進化詳細モノビへイビャ
public class CSUnitEvolutionDetailModalScreenMonoBehaviour : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //ユニット覚醒開始アクション
    public void StartUnitEvolution(GameObject gameObject)
    {
        CSSound.GouseiSEPlay();
    }

    //ユニット覚醒完了アクション
    public void UnitEvolutionComplete(GameObject gameObject)
    {
        CSSound.GreatSuccessSEPlay();
    }

    //ユニット覚醒クローズアクション
    public void CloseUnitEvolution(GameObject gameObject)
    {
        // Closing hides the shared "evolution" general effect; that key must exist in the effect
        // dictionary or the lookup throws.
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["evolution"],false);
    }
}
