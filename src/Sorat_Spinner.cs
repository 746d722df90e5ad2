/*
 * Plays a highlight run over Sorat_List: two full passes showing each item for 0.1 seconds, then a
 * third pass that stops on the item named winBox plus "WinAnim", leaves it shown and enables its
 * Animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sorat_Spinner : MonoBehaviour
{
    public static Sorat_Spinner Inst;

    private bool spinning = false;
    public List<GameObject> Sorat_List;
    private int sbRun;

    void Start()
    {
        Inst = this;
        spinning = false;
        sbRun = 0;
    }

    public void Start_Spin(string winBox)
    {
        sbRun = 0;
        StartCoroutine(SpinAnim(winBox));
    }

    System.Collections.IEnumerator SpinAnim(string winNo)
    {
        string MyWinNo = winNo + "WinAnim";

        // sbRun starts at 0, so the loop runs for sbRun 1 and 2: two passes, each lasting 0.1
        // seconds per item.
        do
        {
            sbRun += 1;
            for (int x = 0; x < Sorat_List.Count; ++x)
            {
                Sorat_List[x].transform.localScale = Vector3.one;
                yield return new WaitForSeconds(.1f);
                Sorat_List[x].transform.localScale = Vector3.zero;
            }
        }
        while (sbRun <= 1);

        for (int x = 0; x < Sorat_List.Count; ++x)
        {
            Sorat_List[x].transform.localScale = Vector3.one;
            yield return new WaitForSeconds(.1f);
            // If no name matches, every item ends hidden and no Animator starts; e.g. "Rose" needs
            // an item named "RoseWinAnim".
            if (MyWinNo != Sorat_List[x].name)
            {
                Sorat_List[x].transform.localScale = Vector3.zero;
            }
            else
            {
                Sorat_List[x].GetComponent<Animator>().enabled = true;
                break;
            }

        }
    }
}
