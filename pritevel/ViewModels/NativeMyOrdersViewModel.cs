/*
 * Loads the order list from api/orders on start and passes it through ChangeAndNotify for binding.
 */
using System.Collections.Generic;
using pritevel.Models;

namespace pritevel.ViewModels
{
    public class NativeMyOrdersViewModel : BaseViewModel
    {
        List<OrderResult> orders;

        public List<OrderResult> Orders
        {
            get => orders;
            set => ChangeAndNotify(ref orders, value);
        }

        public override async void OnStart() => Orders = await LoadAsync<List<OrderResult>>("api/orders", "Orders");
    }
}
