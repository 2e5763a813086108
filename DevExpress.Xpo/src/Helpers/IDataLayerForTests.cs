/*
 * Bundles a data layer, disposal and its own provider role for test code, adding ClearDatabase to
 * remove stored data.
 */
using System;

using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Data;
using DevExpress.Xpo.Helpers;

namespace DevExpress.Xpo.Helpers {
	public interface IDataLayerForTests : IDataLayer, IDisposable, IDataLayerProvider {
		void ClearDatabase();
	}
}
