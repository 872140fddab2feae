// Stand-in for the Oculus Platform SDK (Core, Request, Message, IAP and the models they carry), a
// billing service. It answers unpaid: the user owns nothing, every checkout is refused, and an
// item that is not owned is not consumed. Only tests set a Payer that pays a checkout (the item is
// then owned until it is consumed). Each request is answered at once, and its callback runs on
// the first Request.RunCallbacks() of a later frame, as the answer would come back from the service.
using System;
using System.Collections.Generic;
using Oculus.Platform.Models;
using UnityEngine;

namespace Oculus.Platform
{
    public static class Core
    {
        // The stand-in has no service to connect to: nothing to set up.
        public static void Initialize(string appId)
        {
        }
    }

    public class Message
    {
        public delegate void Callback(Message message);

        readonly Error error;

        internal Message(string error)
        {
            if (error != null)
                this.error = new Error(error);
        }

        public bool IsError
        {
            get { return error != null; }
        }

        public Error GetError()
        {
            return error;
        }
    }

    public sealed class Message<T> : Message
    {
        public new delegate void Callback(Message<T> message);

        public readonly T Data;

        internal Message(T data, string error) : base(error)
        {
            Data = data;
        }
    }

    public class Request
    {
        static readonly List<Request> pending = new List<Request>();

        internal readonly Message message;
        readonly int frame = Time.frameCount;
        Message.Callback callback;

        internal Request(Message message)
        {
            this.message = message;
            pending.Add(this);
        }

        public Request OnComplete(Message.Callback callback)
        {
            this.callback = callback;
            return this;
        }

        internal virtual void Complete()
        {
            if (callback != null)
                callback(message);
        }

        // Hands the answers that came before this frame to their callbacks, in the order asked.
        public static void RunCallbacks()
        {
            foreach (Request r in pending.ToArray())
            {
                if (r.frame >= Time.frameCount)
                    continue;
                pending.Remove(r);
                r.Complete();
            }
        }

        internal static void Reset()
        {
            pending.Clear();
        }
    }

    public sealed class Request<T> : Request
    {
        Message<T>.Callback callback;

        internal Request(Message<T> message) : base(message)
        {
        }

        public Request<T> OnComplete(Message<T>.Callback callback)
        {
            this.callback = callback;
            return this;
        }

        internal override void Complete()
        {
            if (callback != null)
                callback((Message<T>)message);
        }
    }

    public static class IAP
    {
        static readonly List<Purchase> owned = new List<Purchase>();

        // Host side: the error that every request gets while the service can't be reached; null
        // while it answers.
        public static string ServiceError;
        // Pays for a checkout of the SKU; unset, no checkout is paid. Only tests set it.
        public static Predicate<string> Payer;

        internal static void Reset()
        {
            owned.Clear();
            ServiceError = null;
            Payer = null;
            Request.Reset();
        }

        public static Request<PurchaseList> GetViewerPurchases()
        {
            return Answer(new PurchaseList(new List<Purchase>(owned)), null);
        }

        // The stand-in's store lists no products.
        public static Request<ProductList> GetProductsBySKU(string[] skus)
        {
            return Answer(new ProductList(new List<Product>()), null);
        }

        public static Request<Purchase> LaunchCheckoutFlow(string sku)
        {
            if (ServiceError != null || Payer == null || !Payer(sku))
                return Answer<Purchase>(null, "The purchase of " + sku + " was not paid.");
            var purchase = new Purchase(sku);
            owned.Add(purchase);
            return Answer(purchase, null);
        }

        public static Request ConsumePurchase(string sku)
        {
            Purchase purchase = ServiceError == null ? owned.Find(p => p.Sku == sku) : null;
            owned.Remove(purchase);
            return new Request(new Message(ServiceError ?? (purchase == null ? sku + " is not owned." : null)));
        }

        static Request<T> Answer<T>(T data, string error)
        {
            error = ServiceError ?? error;
            return new Request<T>(new Message<T>(error == null ? data : default(T), error));
        }
    }
}

namespace Oculus.Platform.Models
{
    public sealed class Error
    {
        public readonly string Message;

        internal Error(string message)
        {
            Message = message;
        }
    }

    public sealed class Purchase
    {
        public readonly string Sku;

        internal Purchase(string sku)
        {
            Sku = sku;
        }
    }

    public sealed class Product
    {
    }

    public sealed class PurchaseList
    {
        public readonly List<Purchase> Data;

        internal PurchaseList(List<Purchase> data)
        {
            Data = data;
        }
    }

    public sealed class ProductList
    {
        public readonly List<Product> Data;

        internal ProductList(List<Product> data)
        {
            Data = data;
        }
    }
}
