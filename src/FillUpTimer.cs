/*
 * Fills a loading bar over time, then hides itself and calls UIManager's no-thanks handler.
 * _Inititalize must run before each countdown to clear the fill, re-enable the Button and
 * reactivate the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillUpTimer : MonoBehaviour
{
    public Image loadingBar;
    public Text continueText;

    [SerializeField]
    private float currentamount;
    [SerializeField]
    private float speed;

    private bool isFilledUp;


    public void _Inititalize()
    {
        isFilledUp = false;
        this.gameObject.GetComponent<Button>().enabled = true;
        currentamount = 0;
        loadingBar.fillAmount = currentamount;
        this.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (isFilledUp)
        {
            return; 
        }

        if (currentamount < 100)
        {
            currentamount += speed * Time.deltaTime;
        }
        else
        {
            OnTimeUp();
        }

        // currentamount runs from 0 to 100 but fillAmount expects 0 to 1, so an amount of 50 shows
        // a half bar.
        loadingBar.fillAmount = currentamount / 100;
    }

    private void OnTimeUp()
    {
        // Setting the flag first makes later Update calls return early, so OnTimeUp runs once per
        // countdown.
        isFilledUp = true;
        this.gameObject.SetActive(false);
        UIManager._instance._OnClickNoThanks();
    }
}
