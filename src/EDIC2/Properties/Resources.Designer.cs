namespace EDIC2.Properties {
    /// <summary>
    ///  ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共
    // に ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///  このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EDIC2.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///  現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap basket_put {
            get {
                object obj = ResourceManager.GetObject("basket_put", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap basket_remove {
            get {
                object obj = ResourceManager.GetObject("basket_remove", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char01 {
            get {
                object obj = ResourceManager.GetObject("char01", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char02 {
            get {
                object obj = ResourceManager.GetObject("char02", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char03 {
            get {
                object obj = ResourceManager.GetObject("char03", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char04 {
            get {
                object obj = ResourceManager.GetObject("char04", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char05 {
            get {
                object obj = ResourceManager.GetObject("char05", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char06 {
            get {
                object obj = ResourceManager.GetObject("char06", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char07 {
            get {
                object obj = ResourceManager.GetObject("char07", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap char08 {
            get {
                object obj = ResourceManager.GetObject("char08", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap circle_4 {
            get {
                object obj = ResourceManager.GetObject("circle_4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap cog {
            get {
                object obj = ResourceManager.GetObject("cog", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap copy_16x16 {
            get {
                object obj = ResourceManager.GetObject("copy_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap delete_16x16 {
            get {
                object obj = ResourceManager.GetObject("delete_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap Edic2 {
            get {
                object obj = ResourceManager.GetObject("Edic2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap page_gear {
            get {
                object obj = ResourceManager.GetObject("page_gear", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap preview_16x16 {
            get {
                object obj = ResourceManager.GetObject("preview_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap printer {
            get {
                object obj = ResourceManager.GetObject("printer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap report_user {
            get {
                object obj = ResourceManager.GetObject("report_user", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap search_16x16 {
            get {
                object obj = ResourceManager.GetObject("search_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap search_example {
            get {
                object obj = ResourceManager.GetObject("search_example", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap search_word {
            get {
                object obj = ResourceManager.GetObject("search_word", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap select_all_16x16 {
            get {
                object obj = ResourceManager.GetObject("select_all_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap settings1_16x16 {
            get {
                object obj = ResourceManager.GetObject("settings1_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap style {
            get {
                object obj = ResourceManager.GetObject("style", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap table_add {
            get {
                object obj = ResourceManager.GetObject("table_add", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap table_delete {
            get {
                object obj = ResourceManager.GetObject("table_delete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap table_edit {
            get {
                object obj = ResourceManager.GetObject("table_edit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        internal static global::System.Drawing.Bitmap zoom_16x16 {
            get {
                object obj = ResourceManager.GetObject("zoom_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
