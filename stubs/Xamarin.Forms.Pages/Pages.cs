// Stand-in for Xamarin.Forms.Pages, which no package registry serves: the members that pritevel
// calls. A data item is a KeyValuePair whose Value is one JSON object as a dictionary of its fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.Pages
{
    public interface IDataSourceProvider
    {
        void MaskKey(string key);
    }

    public abstract class JsonSource
    {
        public abstract Task<string> GetJson();
    }

    /// <summary>
    /// The objects of the JSON array that Source gives, as data items.
    /// </summary>
    public class JsonDataSource
    {
        public JsonSource Source { get; set; }

        public async Task<IEnumerable> GetItems()
        {
            var objects = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(await Source.GetJson());
            return objects.Select((value, index) => new KeyValuePair<string, object>(index.ToString(), value)).ToList();
        }
    }

    /// <summary>
    /// Data holds the items of a JsonDataSource once the page appears, or the fields of one object
    /// less the masked keys.
    /// </summary>
    public class DataPage : ContentPage, IDataSourceProvider
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(object), typeof(DataPage), propertyChanged: (page, old, value) => ((DataPage)page).ShowFields());
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(IEnumerable), typeof(DataPage));
        public static readonly BindableProperty DefaultItemTemplateProperty = BindableProperty.Create(nameof(DefaultItemTemplate), typeof(DataTemplate), typeof(DataPage));
        readonly HashSet<string> maskedKeys = new HashSet<string>();

        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public IEnumerable Data { get => (IEnumerable)GetValue(DataProperty); set => SetValue(DataProperty, value); }
        public DataTemplate DefaultItemTemplate { get => (DataTemplate)GetValue(DefaultItemTemplateProperty); set => SetValue(DefaultItemTemplateProperty, value); }

        void IDataSourceProvider.MaskKey(string key) => maskedKeys.Add(key);

        void ShowFields()
        {
            if (DataSource is IDictionary<string, object> fields)
                Data = fields.Where(field => !maskedKeys.Contains(field.Key)).ToList();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (DataSource is JsonDataSource json)
                Data = await json.GetItems();
        }
    }

    /// <summary>
    /// Lists Data with DefaultItemTemplate; a tapped item opens DetailTemplate bound to it.
    /// </summary>
    public class ListDataPage : DataPage
    {
        public static readonly BindableProperty DetailTemplateProperty = BindableProperty.Create(nameof(DetailTemplate), typeof(DataTemplate), typeof(ListDataPage));

        public DataTemplate DetailTemplate { get => (DataTemplate)GetValue(DetailTemplateProperty); set => SetValue(DetailTemplateProperty, value); }

        public ListDataPage()
        {
            var list = new ListView();
            list.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(Data), source: this));
            list.SetBinding(ListView.ItemTemplateProperty, new Binding(nameof(DefaultItemTemplate), source: this));
            list.ItemTapped += async (sender, e) =>
            {
                var detail = (Page)DetailTemplate.CreateContent();
                detail.BindingContext = e.Item;
                await Navigation.PushAsync(detail);
            };
            Content = list;
        }
    }

    /// <summary>
    /// {p:DataSourceBinding key}: the key's value in the DataSource of the element it is set on.
    /// </summary>
    [ContentProperty(nameof(Path))]
    public class DataSourceBinding : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) => new Binding($"DataSource[{Path}]", source: RelativeBindingSource.Self);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class DataView : ContentView
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(object), typeof(DataView));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(DataView));
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(DataView));

        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public string ImageSource { get => (string)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
    }

    public class ListItemControl : DataView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ListItemControl));

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }

    public class HeroImage : DataView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HeroImage));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Aspect Aspect { get; set; }
    }
}
