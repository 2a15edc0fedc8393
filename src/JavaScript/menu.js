// Menu of the database documentation page, using jQuery: a navigation item, or the table chosen in
// the select, shows its section alone; "Introduction" shows the introduction and "Tables" folds the
// table list.
$(function () {
    var sections = $(".database_table, #database_description");
    var select = $("#pageselect, #pageselect_production");

    function show(section) {
        sections.hide();
        $(section).show();
    }

    select.append($("<option>"));
    $("#navigation_menu .navigation_item").each(function () {
        select.append($("<option>").val(this.id).text($(this).text()));
    });

    $(".navigation_item").click(function () {
        show(document.getElementById("table_" + this.id));
    });

    select.change(function () {
        show(document.getElementById("table_" + $(this).val()));
    });

    $("#menu-introduction").click(function () {
        show("#database_description");
    });

    $("#menu-tables").click(function () {
        $("#navigation_menu").toggle();
    });
});
