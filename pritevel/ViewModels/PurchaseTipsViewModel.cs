/*
 * Loads the tips from api/tips on start and stores them in Tips for the tips page to bind.
 */
using System.Collections.Generic;

namespace pritevel.ViewModels
{
    public class PurchaseTipsViewModel : BaseViewModel
    {
        List<string> tips;

        public List<string> Tips
        {
            get => tips;
            set => ChangeAndNotify(ref tips, value);
        }

        public override async void OnStart() => Tips = await LoadAsync<List<string>>("api/tips", "Tips");
    }
}
