// Stand-in for the iOS native kit's StoreKit payments: every purchase fails, no store is reached.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState { Purchased, Restored, Deferred, Failed }

    public class Product
    {
        public bool IsAvailable;
    }

    public class PurchaseResult : Result
    {
        public string ProductIdentifier;
        public PurchaseState State;

        public PurchaseResult(string productIdentifier, PurchaseState state, Error error = null) : base(error)
        {
            ProductIdentifier = productIdentifier;
            State = state;
        }
    }

    public class RestoreResult : Result
    {
        public RestoreResult() { }
        public RestoreResult(Error error) : base(error) { }
    }

    public class VerificationResponse
    {
        public int Status;
        public string OriginalJSON;
    }

    public class PaymentManager
    {
        static PaymentManager instance;
        public static PaymentManager Instance => instance ??= new PaymentManager();

        public static event Action<PurchaseResult> OnTransactionComplete;

        static List<Product> products = new List<Product>();
        /// <summary>
        /// Stays empty here, since nothing adds to it; the kit fills it from the store.
        /// </summary>
        public List<Product> Products => products;

        public void BuyProduct(string productId)
        {
            Engine.Record("purchase", productId + " failed");
            OnTransactionComplete?.Invoke(new PurchaseResult(productId, PurchaseState.Failed, new Error(2, "Payment canceled")));
        }
    }
}
