/*
 * Shows one fifteen-map page of the map selection. Enabling the page copies the shared map list
 * from GamePlayManager and redraws each slot from its map's state, sums the stars of completed
 * maps and shows their star icons. SelectMap stores the chosen panel and map in GamePlayManager's
 * static fields and opens the info popup. Back hides the panel, and outside the main menu scene it
 * also loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectMapManager : MonoBehaviour {
    [SerializeField]
    private int sizeMap;
    [SerializeField]
    private int indexPanel;
    public ListMap listMaps;
    [SerializeField]
    private Transform[] maps;
    [SerializeField]
    private GameObject[] path;
    [SerializeField]
    private int totalStar;
    private void OnEnable(){
        // Only panels 0 and 1 are redrawn. For any other panel the slots keep whatever they last
        // showed.
        if(GamePlayManager.curPanelSelectMap<2){
            listMaps=GamePlayManager.listMaps;
            UpdateUIMap();
        }  
    }
    private void UpdateUIMap(){
        // Panel 1 covers list entries 15 to 29, which map to slots 0 to 14.
        int beginIndex =  GamePlayManager.curPanelSelectMap*15;
        int endIndex = (GamePlayManager.curPanelSelectMap+1)*15;
        totalStar = 0;
        for(int i = beginIndex;i<endIndex;i++){
            Map curMap = listMaps.listMaps[i];
            int indexMap = i-GamePlayManager.curPanelSelectMap*15;
            int curState = curMap.state;
            switch(curState){
                case 1:
                    maps[indexMap].GetChild(0).gameObject.SetActive(true);
                    maps[indexMap].GetChild(1).gameObject.SetActive(false);
                    maps[indexMap].GetChild(2).gameObject.SetActive(false);
                    // Within slots 0 to 14 this excludes only slots 6 and 14 from showing child 4.
                    if(indexMap%15!=6 && (indexMap%14!=0|| indexMap==0))
                        maps[indexMap].GetChild(4).gameObject.SetActive(true);
                    break;

                case 2:
                    maps[indexMap].GetChild(1).gameObject.SetActive(true);
                    maps[indexMap].GetChild(0).gameObject.SetActive(false);
                    maps[indexMap].GetChild(2).gameObject.SetActive(false);
                    // State 2 shows child 1 and hides the path. SelectMap refuses maps in this
                    // state.
                    path[indexMap].gameObject.SetActive(false);
                    break;

                case 3:
                    maps[indexMap].GetChild(2).gameObject.SetActive(true);
                    maps[indexMap].GetChild(0).gameObject.SetActive(false);
                    maps[indexMap].GetChild(1).gameObject.SetActive(false);
                    if(indexMap%15!=6 && (indexMap%14!=0|| indexMap==0))
                        maps[indexMap].GetChild(4).gameObject.SetActive(true);
                    maps[indexMap].GetChild(3).gameObject.SetActive(true);
                    path[indexMap].SetActive(true);
                    // The star row is the second child of child 3. All stars are hidden first,
                    // then the first curMap.star are shown, so star must not exceed the child
                    // count.
                    Transform starMap = maps[indexMap].GetChild(3).GetChild(1);
                    for(int j=0;j<starMap.childCount;j++){
                        starMap.GetChild(j).gameObject.SetActive(false);
                    }
                    for(int j=0;j<curMap.star;j++){
                        starMap.GetChild(j).gameObject.SetActive(true);
                    }                 
                    break;

                default:
                    break;
            }
            // Only state 3 maps add to totalStar, which is recomputed from zero on each redraw.
            if(curMap.state==3)
                totalStar+=curMap.star;
        }
    }
    public void SelectMap(int index){
        if(listMaps.listMaps[index].state!=2){
            SelectMapPanel.instance.AudioFight();
            GamePlayManager.curPanelSelectMap = indexPanel;
            GamePlayManager.curIndexMap = index;
            SelectMapPanel.instance.EnableInforMap(true);
        }
    }
    public void Back(){
        // A full-screen ad is requested before leaving, in either scene.
        FullAdsManager.instance.ShowFullAds();
        if(SceneManager.GetActiveScene().name =="MainMenu"){
            SelectMapPanel.instance.EnableSelectMap(false);
        }
        else{
            SelectMapPanel.instance.EnableSelectMap(false);
            LoadingScene.instance.LoadMainMenu();
        }
    }
    public void CommingSoon(){
        LoadingScene.instance.PopUp("敬请期待!");
    }
}
