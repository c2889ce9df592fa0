// Stands in for the Android in-app billing plugin (AndroidInAppPurchaseManager, BillingResult,
// GooglePurchaseTemplate). It answers UNPAID: a purchase fails unless a test has called PayNextPurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The billing client. It lives on its own GameObject kept across loads; every answer is sent from
/// its Update on a later frame than the call, as a store's answers come.
/// </summary>
public class AndroidInAppPurchaseManager : MonoBehaviour
{
    private const int RESULT_OK = 0;
    private const int RESULT_ERROR = 6;
    private const int RESULT_ITEM_NOT_OWNED = 8;

    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionProductConsumed;

    private static AndroidInAppPurchaseManager _client;

    private List<Action> _waiting = new List<Action>();
    private List<Action> _ready = new List<Action>();
    private bool _isConnected;
    private bool _payNext;
    private readonly List<string> _owned = new List<string>();

    public static AndroidInAppPurchaseManager Client
    {
        get
        {
            if (_client == null)
            {
                GameObject go = new GameObject("AndroidInAppPurchaseManager");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _client = go.AddComponent<AndroidInAppPurchaseManager>();
            }
            return _client;
        }
    }

    public bool IsConnected
    {
        get { return _isConnected; }
    }

    public void Connect()
    {
        Debug.Log("Billing: connect");
        _waiting.Add(() =>
        {
            _isConnected = true;
            ActionBillingSetupFinished?.Invoke(new BillingResult(RESULT_OK, "Billing connected", null));
        });
    }

    public void Purchase(string SKU)
    {
        Debug.Log("Billing: purchase " + SKU);
        BillingResult result;
        if (_payNext)
        {
            _payNext = false;
            _owned.Add(SKU);
            result = new BillingResult(RESULT_OK, "Purchased", new GooglePurchaseTemplate { SKU = SKU });
        }
        else
        {
            result = new BillingResult(RESULT_ERROR, "Unpaid: the user could not pay", null);
        }
        _waiting.Add(() => ActionProductPurchased?.Invoke(result));
    }

    public void Consume(string SKU)
    {
        Debug.Log("Billing: consume " + SKU);
        // Only a bought item can be consumed, as in a real store.
        BillingResult result = _owned.Remove(SKU)
            ? new BillingResult(RESULT_OK, "Consumed", new GooglePurchaseTemplate { SKU = SKU })
            : new BillingResult(RESULT_ITEM_NOT_OWNED, "Item not owned", null);
        _waiting.Add(() => ActionProductConsumed?.Invoke(result));
    }

    /// <summary>
    /// For tests only: the next Purchase succeeds (its result carries Purchase.SKU = the sku bought).
    /// Nothing else makes a purchase succeed.
    /// </summary>
    public void PayNextPurchase()
    {
        _payNext = true;
    }

    void Update()
    {
        // Calls made before this Update are answered on the next frame's Update.
        List<Action> answers = _ready;
        _ready = _waiting;
        _waiting = new List<Action>();
        foreach (Action answer in answers)
        {
            answer();
        }
    }
}

/// <summary>What the billing client reports; Response 0 is success.</summary>
public class BillingResult
{
    private readonly int _response;
    private readonly string _message;
    private readonly GooglePurchaseTemplate _purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        _response = response;
        _message = message;
        _purchase = purchase;
    }

    public bool IsSuccess
    {
        get { return _response == 0; }
    }

    public int Response
    {
        get { return _response; }
    }

    public string Message
    {
        get { return _message; }
    }

    public GooglePurchaseTemplate Purchase
    {
        get { return _purchase; }
    }
}

/// <summary>A bought item.</summary>
public class GooglePurchaseTemplate
{
    public string SKU;
}
